/*
 * Exposes service operations that add, update, read and test import connections, their import
 * sources, mailboxes, archive paths and fax user lists. Persistence goes to the core server
 * service over channels made by CoreServicesCommunicator, and probing goes to each message
 * connector over SOAP clients. Public entry points validate the session first, then either call
 * the server channel or build a transient ImportConnection from a summary and pass it to
 * InternalTestImportConnection, which tests active connectors in order until one answers with the
 * needed functions. After a connection is added, updated or read, the first active connector of an
 * active daemon-mode connection has its solution configuration read and rewritten as XML sections,
 * with FOIP or SMTP settings mapped both ways by the Populate helpers and SetConfigValue.
 * Credentials kept in external storage are fetched into the model objects just before each remote
 * call, so those objects are changed in place.
 */
#pragma warning disable CS1570

namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Net;
    using System.Text;
    using System.Xml;
    using Agility.Common.Validation;
    using Common.CustomAttributes;
    using Common.ErrorHandling;
    using Common.Security;
    using Export.ReleaseSetupAdapter;
    using Model;
    using Model.Capture.Import;
    using Model.Enumerations;
    using Model.Factories;
    using Model.Interfaces.Services;
    using Model.OAuthServer;
    using Model.SecureStorage;
    using Model.Users;
    using Server;
    using SpecificSettingsType = TestingService2.SpecificSettingsType;
    using StringCollection = Model.StringCollection;
    using configService = DalsaTix.Core.ConfigurationService2.configService;
    using ReadSolutionConfig = DalsaTix.Core.ConfigurationService2.ReadSolutionConfig;
    using ReadSolutionConfigResp = DalsaTix.Core.ConfigurationService2.ReadSolutionConfigResp;
    using SaveSolutionConfig = DalsaTix.Core.ConfigurationService2.SaveSolutionConfig;
    using SaveSolutionConfigSolutionConfig = DalsaTix.Core.ConfigurationService2.SaveSolutionConfigSolutionConfig;
    using GaltarixLicensing = DalsaTix.Core.Capture.GaltarixLicensing;
    using XmlHelper = DalsaTix.Integration.Common.Xml.XmlHelper;
    using System.Diagnostics.CodeAnalysis;
    using System.ServiceModel.Activation;
    using System.ComponentModel;
    using DalsaTix.Core.Worker.ThreadPools;
    using DalsaTix.Core.Worker.ConnectorService;
    using System.Net.Configuration;

    /// <summary>
    /// The Import Integration Service.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "ok")]
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    public class ImportIntegrationService : DefaultServiceBehavior, IImportIntegrationService
    {
        #region Public Methods

        /// <summary>
        /// The Add Import Connection method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <returns>
        /// A specified Import Connection Identity.
        /// </returns>
        public ImportConnectionIdentity AddImportConnection(string sessionId, ImportConnection importConnection)
        {
            // The null check sits outside the try, so a null argument surfaces as the validator's
            // own exception and is not converted by ExceptionHandler.ProcessExceptionAsFault
            // below.
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

            // Stays null only on the exception path, which always rethrows, so any value this
            // method returns was assigned by the server call further down.
            ImportConnectionIdentity importConnectionIdentity = null;

            try
            {
                // Adding needs Capture access with Edit permission. The returned Session is not
                // inspected here, unlike in TestArchivePath, which also tests its IsValid flag.
                this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Edit);
                // Whitelist checks run before any server call, so a connector URL or source host
                // that fails validation stops the add before anything is stored.
                this.ValidateImportConnectionForWhitelists(importConnection);

                // Check message connector pool
                if (importConnection.Settings.MessageConnectorPoolIdentity != null && !string.IsNullOrWhiteSpace(importConnection.Settings.MessageConnectorPoolIdentity.Id))
                {
                    // Read pool from server
                    using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        // This factory is separate from the one used for the add below; each using
                        // block disposes its factory after a single call.
                        var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                        // The returned pool is not used. Its effect here is whatever exception the
                        // server raises for a pool identity it cannot read, which ends the add
                        // before the connection is stored.
                        serverServiceClient.GetMessageConnectorPool(sessionId, importConnection.Settings.MessageConnectorPoolIdentity);
                    }
                }

                // A fresh channel factory is made for the add itself and disposed as soon as the
                // call returns.
                using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                    // The identity is the one the server returns for the newly stored connection;
                    // it is what this method hands back.
                    importConnectionIdentity = serverServiceClient.AddImportConnection(sessionId, importConnection);
                }

                // The connector's solution configuration is written only after the server accepted
                // the connection. SaveSolutionConfig passes its own exceptions to
                // ExceptionHandler.ProcessException instead of rethrowing them in its catch, so
                // whether a failed configuration push reaches the caller depends on that handler.
                this.SaveSolutionConfig(importConnection);
            }
            catch (Exception ex)
            {
                // Every exception raised in the try, including whitelist and session failures, is
                // turned into a fault here. The second argument is true at every such call in this
                // class except in TestMessageConnector.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return importConnectionIdentity;
        }

        /// <summary>
        /// This method will validate the Import Source and Import Connection while saving.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        public void ValidateImportConnectionForWhitelists(ImportConnection importConnection)
        {
            // Here the null check is inside the try, so a null argument becomes a fault, unlike in
            // AddImportConnection and UpdateImportConnection, where the check runs before the try.
            try
            {
                ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

                //To Validate Message connectors
                foreach (var item in importConnection.Settings.MessageConnectorCollection)
                {
                    // Connectors with an empty or null URL are skipped, so only URLs that are
                    // actually set are matched against the service URL whitelist.
                    if (!string.IsNullOrEmpty(item.MessageConnectionUrl))
                    {
                        Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(item.MessageConnectionUrl);
                    }
                }

                //To validate ImportSource
                foreach (var importSource in importConnection.ImportSources) // we should ideally not tune to array index based delete since array behavior changes with the version of TP
                {
                    // Only these seven source types have their hosts checked: Email, Exchange,
                    // EmailOffice365, FTP, FTPS, MicrosoftTeams and FileShare. Sources of any
                    // other type pass through this loop without checks.
                    if (importSource.ImportSourceType == (short)ImportSourceType.Email || importSource.ImportSourceType == (short)ImportSourceType.Exchange
                        || importSource.ImportSourceType == (short)ImportSourceType.EmailOffice365 || importSource.ImportSourceType == (short)ImportSourceType.FTP
                        || importSource.ImportSourceType == (short)ImportSourceType.FTPS || importSource.ImportSourceType == (short)ImportSourceType.MicrosoftTeams
                        || importSource.ImportSourceType == (short)ImportSourceType.FileShare)
                    {
                        // For Email And Fax check whether the host address combination conflicts with an existing one
                        if (importSource.Settings is EmailImportSourceSettings)
                        {
                            // The as-cast cannot yield null here because the is-test just above
                            // has already matched the settings type.
                            EmailImportSourceSettings emailImportSourceSettings = importSource.Settings as EmailImportSourceSettings;
                            // The Url and the Host are checked independently; each one is
                            // validated only when it is non-empty, so a source may set either one
                            // or both.
                            if (!string.IsNullOrEmpty(emailImportSourceSettings.Url))
                            {
                                Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(emailImportSourceSettings.Url);
                            }

                            if (!string.IsNullOrEmpty(emailImportSourceSettings.Host))
                            {
                                Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(emailImportSourceSettings.Host);
                            }
                        }

                        // Fax server settings carry only a Host worth checking; an empty Host is
                        // skipped in the same way as for email settings.
                        if (importSource.Settings is FaxServerImportSourceSettings)
                        {
                            FaxServerImportSourceSettings faxServerImportSourceSettings = importSource.Settings as FaxServerImportSourceSettings;
                            if (!string.IsNullOrEmpty(faxServerImportSourceSettings.Host))
                            {
                                Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(faxServerImportSourceSettings.Host);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any whitelist rejection or null argument is converted to a fault here, so
                // callers inside this class receive a fault and their own catch processes it
                // again.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The Update Import Connection method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <param name="overwrite">
        /// Overwrite flag.
        /// </param>
        public void UpdateImportConnection(string sessionId, ImportConnection importConnection, bool overwrite)
        {
            // Updating needs an existing connection: a null connection or an empty identity id is
            // rejected before the session is checked, and both failures use the same argument
            // name.
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);
            ArgumentValidator.ValidateStringForNotNullOrEmpty("importConnection", importConnection.Identity.Id);

            try
            {
                // Same Capture and Edit requirement as adding; the returned Session is not
                // inspected.
                this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Edit);
                // The whitelist checks are repeated on update because the caller may have changed
                // connector URLs or source hosts since the connection was added.
                this.ValidateImportConnectionForWhitelists(importConnection);

                // Check message connector pool
                if (importConnection.Settings.MessageConnectorPoolIdentity != null && !string.IsNullOrWhiteSpace(importConnection.Settings.MessageConnectorPoolIdentity.Id))
                {
                    // Read pool from server
                    using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                    {
                        var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                        // As in AddImportConnection, the pool read only matters for the exception
                        // it may raise; its result is discarded.
                        serverServiceClient.GetMessageConnectorPool(sessionId, importConnection.Settings.MessageConnectorPoolIdentity);
                    }
                }

                using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                    // The overwrite flag is passed to the server unchanged; this method does not
                    // interpret it.
                    serverServiceClient.UpdateImportConnection(sessionId, importConnection, overwrite);
                }

                // The solution configuration is pushed again after each update, so changed FOIP or
                // SMTP settings reach the connector that is active at this moment.
                this.SaveSolutionConfig(importConnection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The test Import Connection method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        public void TestImportConnection(string sessionId, ImportConnection importConnection)
        {
            // Testing a connection needs Configure permission rather than Edit, so users who may
            // not save a connection can still test it.
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);
            try
            {
                this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Configure);

                // The returned connector collection is discarded; the test succeeds when at least
                // one active connector passes InternalTestMessageConnector and throws otherwise.
                this.InternalTestImportConnection(importConnection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The test mailbox method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="importSource">
        /// The import source.
        /// </param>
        ///  <param name="ImportConnectionSummary">
        /// The import connection summary.
        /// </param>
        public void TestMailbox(string sessionId, ImportSource importSource, ImportConnectionSummary importConnectionSummary)
        {
            // Both the source and the summary are required; the summary supplies the connectors
            // because the source carries only a connection identity.
            ArgumentValidator.ValidateForNotNull("importSource", importSource);
            ArgumentValidator.ValidateForNotNull("importConnectionSummary", importConnectionSummary);

            try
            {
                // Configure permission suffices, as for the other test operations.
                this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Configure);

                // Create out own update object to pass stuff around.
                ImportConnection ic = new ImportConnection();
                // The transient ImportConnection is never saved. It only carries connector type,
                // connection mode, connectors and pool into InternalTestImportConnection and, when
                // set, the identity used to recover stored passwords.
                ic.Settings.ConnectorType = (ImportMessageConnectorType)importConnectionSummary.ConnectorType;
                ic.Settings.ConnectionMode = importConnectionSummary.ConnectionMode;
                ic.Settings.MessageConnectorCollection = importConnectionSummary.MessageConnectorCollection;
                ic.Settings.MessageConnectorPoolIdentity = importConnectionSummary.MessageConnectorPoolIdentity;

                // Stored passwords are looked up only for sources tied to a saved connection; a
                // source that is not yet saved is tested with exactly the credentials the caller
                // sent.
                if ((importSource.ImportConnectionIdentity != null) && !string.IsNullOrEmpty(importSource.ImportConnectionIdentity.Id))
                {
                    // Replaces unchanged passwords on the source and on the summary's connectors
                    // with the values held by the server, so a test run with untouched passwords
                    // uses the stored ones.
                    this.GetStoredPasswords(sessionId, importSource, importConnectionSummary.MessageConnectorCollection);
                    // Setting the identity lets InternalTestMessageConnector recover a connector
                    // password sent as the literal of asterisks from the stored connection.
                    ic.Identity = importSource.ImportConnectionIdentity;
                }

                // Throws unless some active connector passes. On success it returns every active
                // connector in order, and the loop below starts from the first of them again
                // rather than from the one that passed.
                ImportMessageConnectorCollection tc = this.InternalTestImportConnection(ic);

                // Stays false unless a mailbox test completes on some connector; the first success
                // ends the loop, so later connectors are not tried.
                bool valid = false;
                foreach (var im in tc)
                {
                    try
                    {
                        this.InternalTestMailbox(importSource, im);

                        valid = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        // The error code decides whether the next connector is tried: the three
                        // connection-type codes in IsConnectionFailedException let the loop move
                        // on, while any other error, such as a rejected mailbox login, ends the
                        // test at once.
                        var error = ExceptionHandler.GetErrorCode(e);
                        if (!this.IsConnectionFailedException(error))
                        {
                            // A non-connection error is final; this fault is raised inside the
                            // try, so the outer catch below passes it through
                            // ProcessExceptionAsFault a second time.
                            throw ExceptionHandler.ProcessExceptionAsFault(e, true);
                        }
                    }
                }

                // Reached only when every connector failed with a connection-type error.
                if (!valid)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorCommunicationFailed);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The TestArchivePath method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="archivePath">
        /// The archive path.
        /// </param>
        /// <param name="importConnectionSummary">
        /// The Import Connection.
        /// </param>
        [SuppressMessage("StyleCop.CSharp.ReadabilityRules", "SA1131:UseReadableConditions", Justification = "Reviewed.")]
        public void TestArchivePath(string sessionId, string archivePath, ImportConnectionSummary importConnectionSummary)
        {
            // Declared outside the try so the catch can dispose a client left open when a call in
            // the loop throws.
            tsl1Service tsl1Service = null;

            ArgumentValidator.ValidateForNotNull("ImportConnectionSummary", importConnectionSummary);
            // The connector collection itself must be present because the loop below walks it
            // directly.
            ArgumentValidator.ValidateForNotNull("MessageConnectors", importConnectionSummary.MessageConnectorCollection);

            try
            {
                // Unlike the other public methods, this one keeps the returned Session and checks
                // its IsValid flag as well.
                var sessionContext = this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Configure);

                // An invalid session raises InvalidSessionId as a user exception, which the catch
                // then turns into a fault.
                if (!sessionContext.IsValid)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.InvalidSessionId);
                }

                // Create out own update object to pass stuff around.
                ImportConnection ic = new ImportConnection();
                // The transient connection copies connector type, connectors and pool from the
                // summary, but not the summary's connection mode.
                ic.Settings.ConnectorType = (ImportMessageConnectorType)importConnectionSummary.ConnectorType;
                ic.Settings.MessageConnectorCollection = importConnectionSummary.MessageConnectorCollection;
                ic.Settings.MessageConnectorPoolIdentity = importConnectionSummary.MessageConnectorPoolIdentity;
                // The mode is forced to daemon whatever the summary says, so the connector test
                // below checks connectors for the function needed in daemon mode.
                ic.Settings.ConnectionMode = (short)ConnectionMode.Daemon;

                // Ensure we have a valid message connector...
                this.InternalTestImportConnection(ic);

                // Ok, the we have a valid connector, let's check the archive path.
                foreach (var m in ic.Settings.MessageConnectorCollection)
                {
                    // A new client is made for each connector; it is disposed straight after its
                    // call, or by the catch when the call throws.
                    tsl1Service = new tsl1Service();
                    RetrieveSecureStorageHelper retriever = new RetrieveSecureStorageHelper();
                    // Connectors with external credential storage have their connection and admin
                    // passwords resolved from their secret references first; each secret is
                    // fetched only when it is set.
                    if ((m != null) && (m.CredentialStorageType == CredentialStorageType.External))
                    {
                        if (!string.IsNullOrEmpty(m.MessageConnectionPasswordSecret))
                        {
                            m.MessageConnectionPassword = retriever.GetSingleValueFromExternalStorage(m.MessageConnectionPasswordSecret);
                        }

                        if (!string.IsNullOrEmpty(m.AdminPasswordSecret))
                        {
                            m.AdminPassword = retriever.GetSingleValueFromExternalStorage(m.AdminPasswordSecret);
                        }
                    }

                    // The connector URL is whitelisted again here because this loop may reach
                    // connectors that the active-only test above skipped.
                    if (!string.IsNullOrEmpty(m.MessageConnectionUrl))
                    {
                        Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(m.MessageConnectionUrl);
                    }

                    // Unlike the master and albin endpoints elsewhere in this class, this client
                    // uses the connector URL exactly as stored, with no path added.
                    tsl1Service.Url = m.MessageConnectionUrl;

                    // The request asks the connector to test exporting to archivePath as a single
                    // file, which shows whether the connector can write to that location.
                    TestFolderExport testFolderExport = new TestFolderExport();
                    testFolderExport.FolderExport = new FolderExportType();
                    testFolderExport.FolderExport.PathPrefix = archivePath;
                    testFolderExport.FolderExport.ExportFlags = (int)FolderExportFlagsType.ExportAsSingleFile;

                    // With a connection password the license element is built for the
                    // TestFolderExport operation with that password; without one, the overload
                    // taking only the operation name is used.
                    if (!string.IsNullOrEmpty(m.MessageConnectionPassword))
                    {
                        tsl1Service.credentials = GaltarixLicensing.GetLicenseElement("TestFolderExport", "process", m.MessageConnectionPassword);
                    }
                    else
                    {
                        tsl1Service.credentials = GaltarixLicensing.GetLicenseElement("TestFolderExport");
                    }

                    // The client is disposed and cleared right after the call, so the catch does
                    // not dispose it a second time.
                    ok okResponse = tsl1Service.TestFolderExport(testFolderExport);
                    tsl1Service.Dispose();
                    tsl1Service = null;

                    // A null response stops at the first connector that fails and reports that
                    // connector by name; the connectors after it are not checked.
                    if (okResponse == null)
                    {
                        throw ExceptionHandler.CreateUserException(
                            String.Concat("Archive Path Permission Error with message Connector:", m.Identity.Name));
                    }
                    else
                    {
                        // A non-null response counts as success and the loop moves on to the next
                        // connector.
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Disposes a client whose call threw before it could be disposed in the loop.
                if (tsl1Service != null)
                {
                    tsl1Service.Dispose();
                }

                // Whitelist failures, connector test failures and the archive path error all end
                // up as faults here.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// The test message connector method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="importMessageConnector">
        /// The import message connector.
        /// </param>
        /// <param name="connectionMode">
        /// The connection mode.
        /// </param>
        /// <param name="validateSessionId">
        /// The validateSessionId.
        /// </param>
        public void TestMessageConnector(string sessionId, ImportMessageConnector importMessageConnector, ImportConnectorConnectionMode connectionMode, bool validateSessionId = true, bool shouldNotLogConnectivityIssues = false)
        {
            // Both checks run outside the try, so a null connector or an invalid URL raises the
            // validator's exception without conversion to a fault.
            ArgumentValidator.ValidateForNotNull("ImportMessageConnector", importMessageConnector);
            ArgumentValidator.ValidateUrl(importMessageConnector.MessageConnectionUrl);

            try
            {
                // Callers may pass false to skip the session round trip; the default of true
                // checks for Capture access with Configure permission.
                if (validateSessionId)
                {
                    this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Configure);
                }

                // The whitelist check runs whether or not the session was validated.
                Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(importMessageConnector.MessageConnectionUrl);
                // No connection identity is passed, so a connector password sent as the literal of
                // asterisks is not replaced from the stored connection on this path.
                this.InternalTestMessageConnector(importMessageConnector, connectionMode);
            }
            catch (Exception ex)
            {
                // Errors here go through SafeProcessExceptionAsFault, unlike the other public
                // methods; a caller that does not want failed tests logged gets the fault unlogged.
                throw shouldNotLogConnectivityIssues ? ExceptionHandler.ProcessExceptionAsFault(ex) : ExceptionHandler.SafeProcessExceptionAsFault(ex);
            }
        }

        /// <summary>
        /// The Get Import Connection method.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="identity">
        /// The identity.
        /// </param>
        /// <param name="maskPassword">
        /// Default value added to support other services consuming GetImportConnection API
        /// </param>
        /// <returns>
        /// A complete Import Connection.
        /// </returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "This is required")]
        public ImportConnection GetImportConnection(string sessionId, ImportConnectionIdentity identity, bool maskPassword = true)
        {
            // This instance is replaced by the server's result; it is returned only if the server
            // call returns it unchanged, since any exception is rethrown.
            ImportConnection importConnection = new ImportConnection();

            try
            {
                // Reading a full connection needs Capture access with Configure permission.
                this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Configure);

                using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                    // With maskPassword left true the server is asked to mask passwords;
                    // GetStoredPasswords passes false to get the stored values it copies.
                    importConnection = serverServiceClient.GetImportConnection(sessionId, identity, maskPassword);
                }

                // Overlays the connection's FOIP or SMTP settings with values read from the
                // connector's solution configuration. It changes the object only for an active
                // daemon-mode connection and swallows its own errors in the same way as
                // SaveSolutionConfig.
                this.ReadSolutionConfig(ref importConnection);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return importConnection;
        }

        /// <summary>
        /// Gets a specified Import Source.
        /// </summary>
        /// <param name="sessionId">The session identifier.</param>
        /// <param name="importSourceIdentity">The import source identity.</param>
        /// <returns>
        /// An import source.
        /// </returns>
        public ImportSource GetImportSource(string sessionId, ImportSourceIdentity importSourceIdentity)
        {
            // Replaced by the server's result; returned only if no exception occurs.
            ImportSource importSource = new ImportSource();

            try
            {
                // No ValidateSession call is made here; the session id goes straight to the
                // server, which also makes this the path GetFaxUsers uses to read a stored fax
                // password.
                using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                    importSource = serverServiceClient.GetImportSource(sessionId, importSourceIdentity);
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return importSource;
        }

        /// <summary>
        /// Save Solution Config.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        public void SaveSolutionConfig(ImportConnection importConnection)
        {
            // A null connection is rejected before the try, so this one failure is not passed to
            // ExceptionHandler.ProcessException.
            ArgumentValidator.ValidateForNotNull("importConnection", importConnection);

            // Declared outside the try so the finally block can reach it.
            configService configService = null;

            try
            {
                // Runs on every call, even when the checks below lead to nothing being sent.
                CertificateHelper.ApplyCertificateCheck();
                // Only an active connection in daemon mode writes solution configuration; for any
                // other connection the method returns without a remote call.
                if ((importConnection.Active == true) &&
                (importConnection.Settings.ConnectionMode == (short)(ConnectionMode.Daemon)))
                {
                    // Only the first active connector is updated; further active connectors keep
                    // their configuration. When none is active, nothing is sent.
                    ImportMessageConnector selectedMessageConnector = importConnection.Settings.MessageConnectorCollection.FirstOrDefault(item => item.Active);

                    // Secret references are resolved into the connector's password fields in
                    // place, so the same connector object carries the plain values afterwards.
                    RetrieveSecureStorageHelper retriever = new RetrieveSecureStorageHelper();
                    if ((selectedMessageConnector != null) &&
                        (selectedMessageConnector.CredentialStorageType == CredentialStorageType.External))
                    {
                        if (!string.IsNullOrEmpty(selectedMessageConnector.MessageConnectionPasswordSecret))
                        {
                            selectedMessageConnector.MessageConnectionPassword = retriever.GetSingleValueFromExternalStorage(selectedMessageConnector.MessageConnectionPasswordSecret);
                        }

                        if (!string.IsNullOrEmpty(selectedMessageConnector.AdminPasswordSecret))
                        {
                            selectedMessageConnector.AdminPassword = retriever.GetSingleValueFromExternalStorage(selectedMessageConnector.AdminPasswordSecret);
                        }
                    }

                    // Checked again because the external-storage step above is skipped for a null
                    // connector.
                    if (selectedMessageConnector != null)
                    {
                        configService = new configService();
                        // The configuration endpoint is the connector URL with "/soap/master"
                        // appended, so a base of X becomes X/soap/master.
                        configService.Url = selectedMessageConnector.MessageConnectionUrl + "/soap/master";

                        // The license element names the operation, so it is built for
                        // ReadSolutionConfig here and rebuilt for SaveSolutionConfig before the
                        // save.
                        configService.credentials = GaltarixLicensing.GetConfigLicenseElement3("ReadSolutionConfig", "admin", selectedMessageConnector.AdminPassword);

                        ReadSolutionConfig readRequest = new ReadSolutionConfig();
                        // The read comes first because the save request is filled by copying every
                        // section of the current configuration, and it needs the current solution
                        // version.
                        ReadSolutionConfigResp readResponse = configService.ReadSolutionConfig(readRequest);

                        SaveSolutionConfig updateRequest = new SaveSolutionConfig();
                        updateRequest.SolutionConfig = new SaveSolutionConfigSolutionConfig();
                        // The version read back is sent with the save request, tying the save to
                        // the configuration just read.
                        updateRequest.SolutionConfig.SolutionVersion = readResponse.SolutionInfo.Version;

                        // Credentials are switched to the save operation, again with the admin
                        // password.
                        configService.credentials = GaltarixLicensing.GetConfigLicenseElement3("SaveSolutionConfig", "admin", selectedMessageConnector.AdminPassword);

                        // FOIP settings take precedence: when both FOIP and SMTP settings are set,
                        // only the FOIP sections are written, and when neither is set, nothing is
                        // saved even though the read already took place.
                        if (importConnection.Settings.FOIPSettings != null)
                        {
                            // Copies all read sections into the request and rewrites the
                            // FOIP-related ones; passed by ref so the helper can fill the
                            // request's section array.
                            this.PopulateKICConfigFromFOIP(ref updateRequest, importConnection, readResponse);
                            configService.SaveSolutionConfig(updateRequest);
                        }
                        else if (importConnection.Settings.SmtpSettings != null)
                        {
                            // Copies all read sections into the request and rewrites the
                            // SMTP-related ones before the save.
                            this.PopulateKICConfigFromSMTP(ref updateRequest, importConnection, readResponse);
                            configService.SaveSolutionConfig(updateRequest);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch does not rethrow; what ExceptionHandler.ProcessException does with
                // the error decides whether callers of this method see it.
                ExceptionHandler.ProcessException(ex);
            }
            finally
            {
                // Only clears the local reference; the client object is left to the garbage
                // collector.
                if (configService != null)
                {
                    configService = null;
                }
            }
        }

        /// <summary>
        /// Get the available Fax Users.
        /// </summary>
        /// <param name="sessionId">
        /// The session Id.
        /// </param>
        /// <param name="importFaxServer">
        /// The Import Fax Server object.
        /// </param>
        /// <param name="importSourceIdentity">
        /// The Import source Identity.
        /// </param>
        /// <param name="importConnectionIdentity">
        /// The Import connection Identity.
        /// </param>
        /// <returns>
        /// The Fax User Collection.
        /// </returns>
        public FaxUserCollection GetFaxUsers(string sessionId, ImportFaxServer importFaxServer, ImportSourceIdentity importSourceIdentity, ImportConnectionIdentity importConnectionIdentity)
        {
            // The fax server description and the source identity are required; the connection
            // identity may be null and is passed on as is.
            ArgumentValidator.ValidateForNotNull("importFaxServer", importFaxServer);
            ArgumentValidator.ValidateForNotNull("importSourceIdentity", importSourceIdentity);

            // Returned empty when no active message connector exists, because
            // TestMessageConnectorForFaxUsers then returns null instead of throwing.
            FaxUserCollection faxUserCollection = new FaxUserCollection();

            try
            {
                // Listing fax users needs Capture access with Configure permission.
                this.ValidateSession(sessionId, aclType: AclType.Capture, permissionToCheck: PermissionType.Configure);

                // For a saved source whose caller sent no password, the stored fax password is
                // fetched from the server; a password sent by the caller is always used unchanged.
                if (!string.IsNullOrEmpty(importSourceIdentity.Id) && string.IsNullOrEmpty(importFaxServer.Password))
                {
                    var importSource = this.GetImportSource(sessionId, importSourceIdentity);
                    // The stored source is expected to carry fax server settings; the as-cast
                    // gives null for any other settings type.
                    FaxServerImportSourceSettings faxSettings = importSource.Settings as FaxServerImportSourceSettings;
                    importFaxServer.Password = faxSettings.Password;
                }

                // Create own update object to pass stuff around.
                ImportConnection ic = new ImportConnection();
                // The transient connection takes mode, connector type, pool and connectors from
                // the fax server description, so connector selection works as for other
                // connections.
                ic.Settings.ConnectionMode = (short)importFaxServer.ConnectionMode;
                ic.Settings.ConnectorType = importFaxServer.ConnectorType;
                ic.Settings.MessageConnectorPoolIdentity = importFaxServer.MessageConnectorPoolIdentity;
                ic.Settings.MessageConnectorCollection = importFaxServer.MessageConnectorCollection;
                // The identity allows a connector password sent as the literal of asterisks to be
                // recovered from the stored connection during the connector test.
                ic.Identity = importConnectionIdentity;

                // Check MCO connectivity for the given connection
                ImportMessageConnector workingMessageConnector = this.TestMessageConnectorForFaxUsers(ic);
                if (workingMessageConnector != null)
                {
                    // The working connector's URL becomes the base of the albin endpoint used by
                    // the private GetFaxUsers overload.
                    importFaxServer.Connector = workingMessageConnector.MessageConnectionUrl;
                    faxUserCollection = this.GetFaxUsers(importFaxServer);
                }
            }
            catch (Exception ex)
            {
                // Failures from the connector test and from the fax user query both become faults
                // here.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }

            return faxUserCollection;
        }
        #endregion Public Methods

        #region Private methods

        /// <summary>
        /// PopulateKICConfigFromSMTP.
        /// </summary>
        /// <param name="saveSolutionConfig">
        /// The SaveSolutionConfig object.
        /// </param>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <param name="readResponse">
        /// The ReadSolutionConfigResp.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateKICConfigFromSMTP(ref SaveSolutionConfig saveSolutionConfig, ImportConnection importConnection, ReadSolutionConfigResp readResponse)
        {
            // A new request has no section array yet, so one is made with the length of the read
            // configuration's array before the copy below.
            if (saveSolutionConfig.SolutionConfig.Any == null)
            {
                saveSolutionConfig.SolutionConfig.Any = new XmlElement[readResponse.SolutionConfig.Any.Length];
            }

            // The copy puts the read XmlElement references into the request; each section to be
            // changed is then rebuilt in a separate document and stored back into its slot, rather
            // than edited in place.
            readResponse.SolutionConfig.Any.CopyTo(saveSolutionConfig.SolutionConfig.Any, 0);
            if (saveSolutionConfig.SolutionConfig.Any != null)
            {
                if (saveSolutionConfig.SolutionConfig.Any.Length > 0)
                {
                    for (int i = 0; i < saveSolutionConfig.SolutionConfig.Any.Length; i++)
                    {
                        // The SMTP settings are tested for every section, although they do not
                        // change during the loop; with them set, the Security, General and Email
                        // sections are rewritten.
                        if (importConnection.Settings.SmtpSettings != null)
                        {
                            // The Security section carries the flag that enables or disables SMTP
                            // inbound on the connector.
                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Security")
                            {
                                string securityDisableValue = null;
                                // The section is parsed into its own XmlDocument so SetConfigValue
                                // can edit it apart from the read response.
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                securityDisableValue = "0"; // disables SMTP option
                                // Because SetConfigValue removes DisableSmtpInbound when the value
                                // is "0", this call deletes the flag element rather than writing a
                                // zero into it.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Security", "DisableSmtpInbound", securityDisableValue);
                                // Selecting the section name from the document root returns the
                                // edited document element, which replaces the slot's original
                                // section.
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Security");
                            }

                            // The General section holds the host name the connector reports.
                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "General")
                            {
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                // An empty or null OwnComputerName makes SetConfigValue remove the
                                // HostName element; otherwise the element is updated, or added
                                // just before LbSupport when that element exists.
                                string hostNameValue = importConnection.Settings.SmtpSettings.OwnComputerName;
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "General", "HostName", hostNameValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("General");
                            }

                            // The Email section receives the local IP, SMTP port and SSL mode.
                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Email")
                            {
                                string configValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);

                                configValue = importConnection.Settings.SmtpSettings.LocalIP;
                                // A new LocalIp element is placed first in the Email section; an
                                // empty value removes the element.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Email", "LocalIp", configValue);

                                configValue = importConnection.Settings.SmtpSettings.SmtpPort;
                                // SmtpPort is stored as a string on the settings and written
                                // unchanged.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Email", "SmtpPort", configValue);

                                // SSLActive values 0, 1 and 2 are written as NEVER, ONREQUEST and
                                // ALWAYS; PopulateSMTPFromKICConfig maps the same three strings
                                // back.
                                if (importConnection.Settings.SmtpSettings.SSLActive == 0)
                                {
                                    configValue = "NEVER";
                                }
                                else if (importConnection.Settings.SmtpSettings.SSLActive == 1)
                                {
                                    configValue = "ONREQUEST";
                                }
                                else if (importConnection.Settings.SmtpSettings.SSLActive == 2)
                                {
                                    configValue = "ALWAYS";
                                }

                                // Written after the mapping above so the section ends up with the
                                // mode text chosen for the current SSLActive value.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Email", "SslActive", configValue);

                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Email");
                            }
                        }
                        else
                        {
                            // Without SMTP settings only the Security section is touched, and the
                            // other sections are copied unchanged.
                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Security")
                            {
                                string securityDisableValue = null;
                                // Here the section is parsed with XmlDocument.LoadXml directly
                                // instead of XmlHelper.GetXmlDocument, into its own document as in
                                // the other branches.
                                var rootXmlDocument = new XmlDocument();
                                rootXmlDocument.LoadXml(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                securityDisableValue = "1"; // Hides SMTP option
                                // A value of "1" is not in SetConfigValue's removal rule, so the
                                // DisableSmtpInbound element is kept or created with the text 1.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Security", "DisableSmtpInbound", securityDisableValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Security");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Read Solution Config.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void ReadSolutionConfig(ref ImportConnection importConnection)
        {
            // Declared outside the try so the finally block can reach it.
            configService configService = null;
            // Holds the read result; in the branch with neither FOIP nor SMTP settings it is read
            // and then left unused.
            ReadSolutionConfigResp readResponse = null;

            try
            {
                // Runs on every call, including those where the gate below sends nothing.
                CertificateHelper.ApplyCertificateCheck();
                // Same gate as SaveSolutionConfig: only an active daemon-mode connection is
                // refreshed; otherwise the connection stays exactly as the server returned it.
                if ((importConnection.Active == true) &&
                (importConnection.Settings.ConnectionMode == (short)(ConnectionMode.Daemon)))
                {
                    // The first active connector is the one whose configuration is read, matching
                    // the one SaveSolutionConfig writes.
                    ImportMessageConnector selectedMessageConnector = importConnection.Settings.MessageConnectorCollection.FirstOrDefault(item => item.Active);

                    // Secret references are resolved in place, so the connector object returned to
                    // the caller of GetImportConnection carries the plain passwords afterwards.
                    RetrieveSecureStorageHelper retriever = new RetrieveSecureStorageHelper();
                    if ((selectedMessageConnector != null) && (selectedMessageConnector.CredentialStorageType == CredentialStorageType.External))
                    {
                        if (!string.IsNullOrEmpty(selectedMessageConnector.MessageConnectionPasswordSecret))
                        {
                            selectedMessageConnector.MessageConnectionPassword = retriever.GetSingleValueFromExternalStorage(selectedMessageConnector.MessageConnectionPasswordSecret);
                        }

                        if (!string.IsNullOrEmpty(selectedMessageConnector.AdminPasswordSecret))
                        {
                            selectedMessageConnector.AdminPassword = retriever.GetSingleValueFromExternalStorage(selectedMessageConnector.AdminPasswordSecret);
                        }
                    }

                    if (selectedMessageConnector != null)
                    {
                        configService = new configService();
                        // Same endpoint rule as in SaveSolutionConfig: the connector URL with
                        // "/soap/master" appended.
                        configService.Url = selectedMessageConnector.MessageConnectionUrl + "/soap/master";

                        ReadSolutionConfig readRequest = new ReadSolutionConfig();

                        // The read uses the admin password with the license element built for the
                        // ReadSolutionConfig operation.
                        configService.credentials = GaltarixLicensing.GetConfigLicenseElement3("ReadSolutionConfig", "admin", selectedMessageConnector.AdminPassword);

                        // Which settings are refreshed depends on which settings object the server
                        // returned; FOIP is tested first, so a connection with both gets only its
                        // FOIP settings refreshed.
                        if (importConnection.Settings.FOIPSettings != null)
                        {
                            readResponse = configService.ReadSolutionConfig(readRequest);
                            // Passed by ref because the helper replaces FOIPSettings on the
                            // connection with a new object.
                            this.PopulateFOIPFromKICConfig(ref importConnection, readResponse);
                        }
                        else if (importConnection.Settings.SmtpSettings != null)
                        {
                            readResponse = configService.ReadSolutionConfig(readRequest);
                            // Passed by ref because the helper replaces SmtpSettings on the
                            // connection with a new object.
                            this.PopulateSMTPFromKICConfig(ref importConnection, readResponse);
                        }
                        else
                        {
                            // The configuration is still read when neither settings object is set,
                            // but nothing is mapped from the result.
                            readResponse = configService.ReadSolutionConfig(readRequest);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // As in SaveSolutionConfig, this catch does not rethrow, so GetImportConnection
                // returns the connection with whatever was mapped before the failure, unless the
                // handler itself throws.
                ExceptionHandler.ProcessException(ex);
            }
            finally
            {
                // Only clears the local reference to the client.
                if (configService != null)
                {
                    configService = null;
                }
            }
        }

        /// <summary>
        /// PopulateSMTPFromKICConfig.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <param name="readResponse">
        /// The ReadSolutionConfig Response.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateSMTPFromKICConfig(ref ImportConnection importConnection, ReadSolutionConfigResp readResponse)
        {
            // SmtpSettings is replaced by a new object before anything is read, so any field whose
            // element is missing or empty keeps the default of a new SMTPServerSettings, not the
            // value the server returned.
            importConnection.Settings.SmtpSettings = new SMTPServerSettings();
            // A null or empty section array leaves the new, default SMTP settings in place.
            if (readResponse.SolutionConfig.Any != null)
            {
                if (readResponse.SolutionConfig.Any.Length > 0)
                {
                    for (int i = 0; i < readResponse.SolutionConfig.Any.Length; i++)
                    {
                        // The Email section supplies LocalIp, SslActive and SmtpPort.
                        if (readResponse.SolutionConfig.Any[i].Name == "Email")
                        {
                            string configValue = null;
                            // The section is parsed into its own document so GetConfigValue can
                            // resolve paths such as Email/LocalIp from its root.
                            XmlDocument rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Email", "LocalIp");

                            // GetConfigValue returns null for a missing or empty element, so an
                            // absent LocalIp leaves the default.
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                importConnection.Settings.SmtpSettings.LocalIP = configValue;
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Email", "SslActive");

                            // Only the exact strings NEVER, ONREQUEST and ALWAYS are mapped; any
                            // other text leaves SSLActive at its default.
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                if (configValue == "NEVER")
                                {
                                    importConnection.Settings.SmtpSettings.SSLActive = (short)SSLActive.Never;
                                }
                                else if (configValue == "ONREQUEST")
                                {
                                    importConnection.Settings.SmtpSettings.SSLActive = (short)SSLActive.OnRequest;
                                }
                                else if (configValue == "ALWAYS")
                                {
                                    importConnection.Settings.SmtpSettings.SSLActive = (short)SSLActive.Always;
                                }
                            }

                            // SmtpPort is copied as text without parsing, so the value round-trips
                            // as the connector stored it.
                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Email", "SmtpPort");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                importConnection.Settings.SmtpSettings.SmtpPort = configValue;
                            }
                        }

                        // The General section supplies the host name shown as OwnComputerName.
                        if (readResponse.SolutionConfig.Any[i].Name == "General")
                        {
                            var rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            string hostNameValue = this.GetConfigValue(rootXmlDocument, readResponse, "General", "HostName");
                            // A missing or empty HostName becomes an empty string, matching
                            // SetConfigValue, which removes the element when asked to write an
                            // empty value.
                            if (!string.IsNullOrEmpty(hostNameValue))
                            {
                                importConnection.Settings.SmtpSettings.OwnComputerName = hostNameValue;
                            }
                            else
                            {
                                importConnection.Settings.SmtpSettings.OwnComputerName = string.Empty;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// GetConfigValue.
        /// </summary>
        /// <param name="xmlDocument">
        /// The Xml Document.
        /// </param>
        /// <param name="readResponse">
        /// The ReadSolutionConfig Object.
        /// </param>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="setting">
        /// The setting.
        /// </param>
        /// <returns>
        /// Config Value or null when it doesn't exist.
        /// </returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private string GetConfigValue(XmlDocument rootXmlDocument, ReadSolutionConfigResp readResponse, string node, string setting)
        {
            // The path is the section name and setting name joined by a slash, evaluated from the
            // document root; for example, "Email" and "SmtpPort" select the SmtpPort child of the
            // Email element, and only the first match is used.
            XmlNode xmlNode = rootXmlDocument.SelectSingleNode(node + "/" + setting);
            if (xmlNode != null)
            {
                // Empty element text is treated like a missing element, so callers see null in
                // both cases; the readResponse argument is not used.
                if (!string.IsNullOrEmpty(xmlNode.InnerText))
                {
                    return xmlNode.InnerText;
                }
            }

            return null;
        }

        /// <summary>
        /// PopulateKICConfigFromFOIP.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <param name="readResponse">
        /// The ReadSolutionConfig Object.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateFOIPFromKICConfig(ref ImportConnection importConnection, ReadSolutionConfigResp readResponse)
        {
            // FOIPSettings is replaced by a new object first, so every field not found below keeps
            // the default of a new FOIPServerSettings.
            importConnection.Settings.FOIPSettings = new FOIPServerSettings();
            if (readResponse.SolutionConfig.Any != null)
            {
                if (readResponse.SolutionConfig.Any.Length > 0)
                {
                    for (int i = 0; i < readResponse.SolutionConfig.Any.Length; i++)
                    {
                        // The T38 section supplies bearer capability, ECM reception, V.34 and both
                        // T.38 modes.
                        if (readResponse.SolutionConfig.Any[i].Name == "T38")
                        {
                            string configValue = null;
                            XmlDocument rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "T38", "BearerCapability");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // The text is parsed as a short with the invariant culture and
                                // cast to the enum; non-numeric text throws and ends the mapping
                                // in ReadSolutionConfig's catch.
                                importConnection.Settings.FOIPSettings.BearerCapability = (BearerCapability)short.Parse(configValue, CultureInfo.InvariantCulture);
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "T38", "EnableEcmReception");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // Any integer other than 0 enables ECM reception; when the element
                                // is missing, the new object's default is left as it is.
                                if (int.Parse(configValue, CultureInfo.InvariantCulture) == 0)
                                {
                                    importConnection.Settings.FOIPSettings.EnableEcmReception = false;
                                }
                                else
                                {
                                    importConnection.Settings.FOIPSettings.EnableEcmReception = true;
                                }
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "T38", "EnableV34");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // Same 0 versus non-zero rule as for ECM reception.
                                if (int.Parse(configValue, CultureInfo.InvariantCulture) == 0)
                                {
                                    importConnection.Settings.FOIPSettings.EnableV34 = false;
                                }
                                else
                                {
                                    importConnection.Settings.FOIPSettings.EnableV34 = true;
                                }
                            }
                            else
                            {
                                // A missing EnableV34 means disabled, which matches
                                // SetConfigValue: writing "0" for this setting removes its
                                // element, so absence stands for zero.
                                importConnection.Settings.FOIPSettings.EnableV34 = false;
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "T38", "InboundT38Mode");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // Parsed as a short and cast to FoipT38Mode;
                                // PopulateKICConfigFromFOIP writes the mode back as the same short
                                // value.
                                importConnection.Settings.FOIPSettings.InboundT38Mode = (FoipT38Mode)short.Parse(configValue, CultureInfo.InvariantCulture);
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "T38", "OutboundT38Mode");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // Same parsing as the inbound mode.
                                importConnection.Settings.FOIPSettings.OutboundT38Mode = (FoipT38Mode)short.Parse(configValue, CultureInfo.InvariantCulture);
                            }
                        }

                        // The H323 section supplies the local port, the registration type and the
                        // zone id.
                        if (readResponse.SolutionConfig.Any[i].Name == "H323")
                        {
                            string configValue = null;
                            XmlDocument rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "H323", "LocalPort");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // The port is copied as text without parsing.
                                importConnection.Settings.FOIPSettings.LocalH323Port = configValue;
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "H323", "RegistrationType");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // Only the exact strings Terminal and Gateway are mapped; any
                                // other text leaves the default registration type.
                                if (configValue == "Terminal")
                                {
                                    importConnection.Settings.FOIPSettings.RegistrationType = RegistrationType.Terminal;
                                }
                                else if (configValue == "Gateway")
                                {
                                    importConnection.Settings.FOIPSettings.RegistrationType = RegistrationType.Gateway;
                                }
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "H323", "ZoneId");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // ZoneId is copied as text; a missing element leaves the default.
                                importConnection.Settings.FOIPSettings.ZoneId = configValue;
                            }
                        }

                        // The Sip section supplies only its local port.
                        if (readResponse.SolutionConfig.Any[i].Name == "Sip")
                        {
                            string configValue = null;
                            XmlDocument rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Sip", "LocalPort");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                importConnection.Settings.FOIPSettings.LocalSipPort = configValue;
                            }
                        }

                        // The Network section supplies QoS, the call peer local IP and the lower
                        // media port.
                        if (readResponse.SolutionConfig.Any[i].Name == "Network")
                        {
                            string configValue = null;
                            XmlDocument rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Network", "EnableQos");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                if (int.Parse(configValue, CultureInfo.InvariantCulture) == 0)
                                {
                                    importConnection.Settings.FOIPSettings.EnableQos = false;
                                }
                                else
                                {
                                    importConnection.Settings.FOIPSettings.EnableQos = true;
                                }
                            }
                            else
                            {
                                // A missing EnableQos means disabled, for the same reason as
                                // EnableV34: SetConfigValue removes this element when writing "0".
                                importConnection.Settings.FOIPSettings.EnableQos = false;
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Network", "CallPeerLocalIp");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // CallPeerLocalIp maps to LocalIP on the settings object.
                                importConnection.Settings.FOIPSettings.LocalIP = configValue;
                            }

                            configValue = this.GetConfigValue(rootXmlDocument, readResponse, "Network", "MediaPortLow");
                            if (!string.IsNullOrEmpty(configValue))
                            {
                                // MediaPortLow maps to PortsLowerLimit; MediaPortHigh is not read
                                // here, though SetConfigValue uses it to position EnableQos.
                                importConnection.Settings.FOIPSettings.PortsLowerLimit = configValue;
                            }
                        }

                        // The General section supplies the own fax number.
                        if (readResponse.SolutionConfig.Any[i].Name == "General")
                        {
                            var rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            string ownFaxNumber = this.GetConfigValue(rootXmlDocument, readResponse, "General", "OwnFaxNumber");
                            // A missing or empty number becomes an empty string rather than
                            // keeping the default.
                            if (!string.IsNullOrEmpty(ownFaxNumber))
                            {
                                importConnection.Settings.FOIPSettings.OwnFaxNumber = ownFaxNumber;
                            }
                            else
                            {
                                importConnection.Settings.FOIPSettings.OwnFaxNumber = string.Empty;
                            }
                        }

                        if (readResponse.SolutionConfig.Any[i].Name == "VoiceCodecs")
                        {
                            XmlDocument rootXmlDocument = XmlHelper.GetXmlDocument(readResponse.SolutionConfig.Any[i].OuterXml);
                            string childNode = "Codec";
                            // Selects every Codec child of the VoiceCodecs root; each one becomes
                            // a VoiceCodec in document order.
                            XmlNodeList xmlNodeList = rootXmlDocument.SelectNodes("VoiceCodecs/" + childNode);

                            if (xmlNodeList != null)
                            {
                                // The collection is replaced only when at least one Codec element
                                // exists; otherwise the new settings object keeps whatever
                                // collection its constructor left.
                                if (xmlNodeList.Count > 0)
                                {
                                    importConnection.Settings.FOIPSettings.VoiceCodecCollection = new VoiceCodecCollection();
                                    foreach (XmlNode nodeElement in xmlNodeList)
                                    {
                                        // Each codec starts at CodecType 0, disabled and
                                        // MaxPacketInterval 0, so missing child elements fall back
                                        // to these values.
                                        VoiceCodec voiceCodec = new VoiceCodec();
                                        voiceCodec.CodecType = 0;
                                        voiceCodec.IsCodecEnabled = false;
                                        voiceCodec.MaxPacketInterval = 0;

                                        XmlNode codecNode = nodeElement.SelectSingleNode("PayLoadSize");

                                        if (codecNode != null)
                                        {
                                            if (!string.IsNullOrEmpty(codecNode.InnerText))
                                            {
                                                // PayLoadSize maps to MaxPacketInterval, parsed as a
                                                // short with the invariant culture;
                                                // SetVoiceCodecsConfigValue writes it back under the
                                                // same name.
                                                voiceCodec.MaxPacketInterval = short.Parse(codecNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                        }

                                        codecNode = nodeElement.SelectSingleNode("PayLoadType");

                                        if (codecNode != null)
                                        {
                                            if (!string.IsNullOrEmpty(codecNode.InnerText))
                                            {
                                                // PayLoadType maps to CodecType, parsed the same
                                                // way.
                                                voiceCodec.CodecType = short.Parse(codecNode.InnerText, CultureInfo.InvariantCulture);
                                            }
                                        }

                                        codecNode = nodeElement.SelectSingleNode("Enabled");

                                        if (codecNode != null && !string.IsNullOrEmpty(codecNode.InnerText))
                                        {
                                            // Any integer other than 0 enables the codec; a
                                            // missing or empty Enabled element leaves it disabled.
                                            if (int.Parse(codecNode.InnerText, CultureInfo.InvariantCulture) == 0)
                                            {
                                                voiceCodec.IsCodecEnabled = false;
                                            }
                                            else
                                            {
                                                voiceCodec.IsCodecEnabled = true;
                                            }
                                        }
                                        else
                                        {
                                            voiceCodec.IsCodecEnabled = false;
                                        }

                                        importConnection.Settings.FOIPSettings.VoiceCodecCollection.Add(voiceCodec);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// PopluateKICConfigFromFOIP.
        /// </summary>
        /// <param name="saveSolutionConfig">
        /// The Save Solution Config.
        /// </param>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <param name="readResponse">
        /// The ReadSolutionConfig Response.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Globalization", "CA1308:NormalizeStringsToUppercase", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void PopulateKICConfigFromFOIP(ref SaveSolutionConfig saveSolutionConfig, ImportConnection importConnection, ReadSolutionConfigResp readResponse)
        {
            // A new request has no section array yet, so one is made with the read array's length
            // before the copy.
            if (saveSolutionConfig.SolutionConfig.Any == null)
            {
                saveSolutionConfig.SolutionConfig.Any = new XmlElement[readResponse.SolutionConfig.Any.Length];
            }

            // The request receives the read XmlElement references; sections to change are rebuilt
            // and stored back into their slots, so unchanged sections go back to the connector as
            // read.
            readResponse.SolutionConfig.Any.CopyTo(saveSolutionConfig.SolutionConfig.Any, 0);
            if (saveSolutionConfig.SolutionConfig.Any != null)
            {
                if (saveSolutionConfig.SolutionConfig.Any.Length > 0)
                {
                    for (int i = 0; i < saveSolutionConfig.SolutionConfig.Any.Length; i++)
                    {
                        // With FOIP settings set, the VoiceCodecs, Security, General, T38, H323,
                        // Sip and Network sections are rewritten; without them only Security
                        // changes.
                        if (importConnection.Settings.FOIPSettings != null)
                        {
                            // VoiceCodec settings directly handled, because it stores the collection of the values.
                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "VoiceCodecs")
                            {
                                // The whole VoiceCodecs section is rebuilt from the settings'
                                // codec collection, so codecs that are missing from the collection
                                // drop out of the saved configuration.
                                XmlElement xmlElement = this.SetVoiceCodecsConfigValue(importConnection);

                                // The replacement element is also named VoiceCodecs, so none of
                                // the name checks below match this slot afterwards.
                                saveSolutionConfig.SolutionConfig.Any[i] = xmlElement;
                            }

                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Security")
                            {
                                string securityDisableValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                securityDisableValue = "0"; // disables FOIP option
                                // A value of "0" for DisableFoip makes SetConfigValue remove the
                                // element instead of writing a zero.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Security", "DisableFoip", securityDisableValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Security");
                            }

                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "General")
                            {
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                string ownFaxNumberValue = importConnection.Settings.FOIPSettings.OwnFaxNumber;
                                // A new OwnFaxNumber element is placed first in the General
                                // section; an empty number removes the element.
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "General", "OwnFaxNumber", ownFaxNumberValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("General");
                            }

                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "T38")
                            {
                                string configValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                // The enum is written as its short value in invariant form, for
                                // example a value of 2 becomes "2", which
                                // PopulateFOIPFromKICConfig parses back with short.Parse.
                                configValue = ((short)importConnection.Settings.FOIPSettings.BearerCapability).ToString(CultureInfo.InvariantCulture);
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "T38", "BearerCapability", configValue);

                                // Disabled is written as "0", which SetConfigValue turns into
                                // removal of EnableEcmReception; enabled writes "1".
                                configValue = "0";

                                if (importConnection.Settings.FOIPSettings.EnableEcmReception)
                                {
                                    configValue = "1";
                                }

                                this.SetConfigValue(ref rootXmlDocument, readResponse, "T38", "EnableEcmReception", configValue);

                                // Same rule for EnableV34; a newly created element is placed after
                                // InboundT38Mode, after OutboundT38Mode, or first.
                                configValue = "0";

                                if (importConnection.Settings.FOIPSettings.EnableV34)
                                {
                                    configValue = "1";
                                }

                                this.SetConfigValue(ref rootXmlDocument, readResponse, "T38", "EnableV34", configValue);

                                // Both T.38 modes are written as short values, like the bearer
                                // capability.
                                configValue = ((short)importConnection.Settings.FOIPSettings.InboundT38Mode).ToString(CultureInfo.InvariantCulture);
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "T38", "InboundT38Mode", configValue);

                                configValue = ((short)importConnection.Settings.FOIPSettings.OutboundT38Mode).ToString(CultureInfo.InvariantCulture);
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "T38", "OutboundT38Mode", configValue);

                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("T38");
                            }

                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "H323")
                            {
                                string configValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                // The H323 port and zone id are written as text; an empty value
                                // removes the matching element.
                                configValue = importConnection.Settings.FOIPSettings.LocalH323Port;
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "H323", "LocalPort", configValue);
                                configValue = importConnection.Settings.FOIPSettings.ZoneId;
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "H323", "ZoneId", configValue);

                                // Terminal and Gateway are written as the strings
                                // PopulateFOIPFromKICConfig maps back.
                                if (importConnection.Settings.FOIPSettings.RegistrationType == RegistrationType.Terminal)
                                {
                                    configValue = "Terminal";
                                }
                                else if (importConnection.Settings.FOIPSettings.RegistrationType == RegistrationType.Gateway)
                                {
                                    configValue = "Gateway";
                                }

                                this.SetConfigValue(ref rootXmlDocument, readResponse, "H323", "RegistrationType", configValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("H323");
                            }

                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Sip")
                            {
                                string configValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                // Only the local port of the Sip section is written.
                                configValue = importConnection.Settings.FOIPSettings.LocalSipPort;
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Sip", "LocalPort", configValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Sip");
                            }

                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Network")
                            {
                                string configValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                // LocalIP goes to CallPeerLocalIp, which is placed first when
                                // created, and PortsLowerLimit goes to MediaPortLow.
                                configValue = importConnection.Settings.FOIPSettings.LocalIP;
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Network", "CallPeerLocalIp", configValue);
                                configValue = importConnection.Settings.FOIPSettings.PortsLowerLimit;
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Network", "MediaPortLow", configValue);
                                // Disabled QoS is written as "0", so the EnableQos element is
                                // removed; enabled QoS is placed after MediaPortHigh or
                                // MediaPortLow when created.
                                configValue = "0";

                                if (importConnection.Settings.FOIPSettings.EnableQos)
                                {
                                    configValue = "1";
                                }

                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Network", "EnableQos", configValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Network");
                            }
                        }
                        else
                        {
                            if (saveSolutionConfig.SolutionConfig.Any[i].Name == "Security")
                            {
                                string securityDisableValue = null;
                                var rootXmlDocument = XmlHelper.GetXmlDocument(saveSolutionConfig.SolutionConfig.Any[i].OuterXml);
                                // Writing "1" keeps or creates DisableFoip, because only "0"
                                // triggers removal for this setting.
                                securityDisableValue = "1"; // Hides FOIP option
                                this.SetConfigValue(ref rootXmlDocument, readResponse, "Security", "DisableFoip", securityDisableValue);
                                saveSolutionConfig.SolutionConfig.Any[i] = (XmlElement)rootXmlDocument.SelectSingleNode("Security");
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// SetVoiceCodecsConfigValue.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <returns>
        /// The XmlElement.
        /// </returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private XmlElement SetVoiceCodecsConfigValue(ImportConnection importConnection)
        {
            // Each call builds the section in a new document, so the returned element does not
            // belong to the request's other sections' documents.
            XmlDocument rootXmlDocument = new XmlDocument();
            XmlElement voiceCodecs = rootXmlDocument.CreateElement("VoiceCodecs");

            // An empty codec collection yields an empty VoiceCodecs element, which removes every
            // codec from the saved configuration.
            foreach (var vocc in importConnection.Settings.FOIPSettings.VoiceCodecCollection)
            {
                XmlElement codecElement = rootXmlDocument.CreateElement("Codec");
                XmlElement payLoadSizeElement = rootXmlDocument.CreateElement("PayLoadSize");
                // MaxPacketInterval and CodecType are written in invariant form under PayLoadSize
                // and PayLoadType, the names PopulateFOIPFromKICConfig reads.
                payLoadSizeElement.InnerText = vocc.MaxPacketInterval.ToString(CultureInfo.InvariantCulture);
                XmlElement payLoadTypeElement = rootXmlDocument.CreateElement("PayLoadType");
                payLoadTypeElement.InnerText = vocc.CodecType.ToString(CultureInfo.InvariantCulture);
                XmlElement enabledElement = rootXmlDocument.CreateElement("Enabled");

                // Enabled is written as "1" or "0", matching the 0 versus non-zero rule used when
                // reading.
                if (vocc.IsCodecEnabled)
                {
                    enabledElement.InnerText = "1";
                }
                else
                {
                    enabledElement.InnerText = "0";
                }

                // Children are appended as Enabled, PayLoadType, PayLoadSize; the reader here
                // selects them by name, so their order does not affect it.
                codecElement.AppendChild(enabledElement);
                codecElement.AppendChild(payLoadTypeElement);
                codecElement.AppendChild(payLoadSizeElement);
                voiceCodecs.AppendChild(codecElement);
            }

            // The section becomes the document element, which is why selecting its name from the
            // root returns it.
            rootXmlDocument.AppendChild(voiceCodecs);

            return (XmlElement)rootXmlDocument.SelectSingleNode("VoiceCodecs");
        }

        /// <summary>
        /// SetConfigValue.
        /// </summary>
        /// <param name="rootXmlDocument">
        /// The Root XmlDocument.
        /// </param>
        /// <param name="readResponse">
        /// The ReadSolutionConfigResp Obeject.
        /// </param>
        /// <param name="node">
        /// The node.
        /// </param>
        /// <param name="setting">
        /// The setting.
        /// </param>
        /// <param name="value">
        /// The value.
        /// </param>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "helper method")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private void SetConfigValue(ref XmlDocument rootXmlDocument, ReadSolutionConfigResp readResponse, string node, string setting, string value)
        {
            // These values delete the setting: an empty or null value, or "0" for EnableQos,
            // EnableV34, EnableEcmReception, DisableFoip or DisableSmtpInbound. For example
            // EnableQos with "0" removes Network/EnableQos, while BearerCapability with "0" is
            // written as 0.
            if (string.IsNullOrEmpty(value) ||
                (setting == "EnableQos" && value == "0") ||
                (setting == "EnableV34" && value == "0") ||
                (setting == "EnableEcmReception" && value == "0") ||
                (setting == "DisableFoip" && value == "0") ||
                (setting == "DisableSmtpInbound" && value == "0"))
            {
                // Nothing happens when the element to remove is not present.
                XmlNode node1 = rootXmlDocument.SelectSingleNode(node + "/" + setting);

                if (node1 != null)
                {
                    // The parent is found by selecting the section name from the root;
                    // readResponse is not used by this method.
                    XmlElement subnode2 = (XmlElement)rootXmlDocument.SelectSingleNode(node);
                    subnode2.RemoveChild(node1);
                }
            }
            else
            {
                // An existing element keeps its position and only has its text replaced.
                XmlNode node1 = rootXmlDocument.SelectSingleNode(node + "/" + setting);
                if (node1 != null)
                {
                    node1.InnerText = value;
                }
                else
                {
                    // A missing element is created with the value, and its position depends on the
                    // setting name.
                    XmlElement subnode1 = rootXmlDocument.CreateElement(setting);
                    subnode1.InnerText = value;
                    XmlElement subnode2 = (XmlElement)rootXmlDocument.SelectSingleNode(node);
                    // OwnFaxNumber, CallPeerLocalIp and the Email section's LocalIp are placed
                    // first in their section; LocalIp in other sections falls through to the later
                    // cases.
                    if (setting == "OwnFaxNumber" || setting == "CallPeerLocalIp" || (node == "Email" && setting == "LocalIp"))
                    {
                        subnode2.PrependChild(subnode1);
                    }
                    else if (setting == "HostName")
                    {
                        // HostName goes just before LbSupport: LbSupport is removed, HostName
                        // appended and LbSupport appended again, so LbSupport ends up last and
                        // HostName directly before it.
                        XmlNode node2 = rootXmlDocument.SelectSingleNode(node + "/LbSupport");
                        if (node2 != null)
                        {
                            subnode2.RemoveChild(node2);
                            subnode2.AppendChild(subnode1);
                            subnode2.AppendChild(node2);
                        }
                        else
                        {
                            subnode2.AppendChild(subnode1);
                        }
                    }
                    else if (setting == "EnableV34")
                    {
                        // EnableV34 goes after InboundT38Mode; failing that after OutboundT38Mode;
                        // with neither present it goes first.
                        XmlNode node2 = rootXmlDocument.SelectSingleNode(node + "/InboundT38Mode");

                        if (node2 != null)
                        {
                            subnode2.InsertAfter(subnode1, node2);
                        }
                        else
                        {
                            node2 = rootXmlDocument.SelectSingleNode(node + "/OutboundT38Mode");

                            if (node2 != null)
                            {
                                subnode2.InsertAfter(subnode1, node2);
                            }
                            else
                            {
                                subnode2.PrependChild(subnode1);
                            }
                        }
                    }
                    else if (setting == "EnableQos")
                    {
                        // EnableQos goes after MediaPortHigh; failing that after MediaPortLow;
                        // with neither present it goes first.
                        XmlNode node2 = rootXmlDocument.SelectSingleNode(node + "/MediaPortHigh");

                        if (node2 != null)
                        {
                            subnode2.InsertAfter(subnode1, node2);
                        }
                        else
                        {
                            node2 = rootXmlDocument.SelectSingleNode(node + "/MediaPortLow");

                            if (node2 != null)
                            {
                                subnode2.InsertAfter(subnode1, node2);
                            }
                            else
                            {
                                subnode2.PrependChild(subnode1);
                            }
                        }
                    }
                    else
                    {
                        // All other new settings are appended at the end of their section.
                        subnode2.AppendChild(subnode1);
                    }
                }
            }
        }

        /// <summary>
        /// GetMessageConnectorFaxUsers.
        /// </summary>
        /// <param name="host">
        /// Identifier for the FAX server.
        /// </param>
        /// <param name="serverInfoTypeType">
        /// Server configuration parameters.
        /// </param>
        /// <param name="itemSettings">
        /// Item Settings.
        /// </param>
        /// <param name="username">
        /// Username to use for user in FAX server side.
        /// </param>
        /// <param name="password">
        /// Password to use for user in FAX server side.
        /// </param>
        /// <param name="windowsUsername">
        /// Username to authenticate against the server.
        /// <param name="windowsPassword">
        /// Password to authenticate against the server.
        /// </param>
        /// <param name="service">
        /// Public interface to the albin interface for remote services.
        /// </param>
        /// <param name="messageConnectionPassword">
        /// password to get license element.
        /// </param>
        /// <returns>
        /// User list.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Need to be Ported")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed as we are porting Galtarix message Connector code")]
        private TestingService2.UserListUser[] GetFaxUsers(string host, TestingService2.ServerInfoTypeType serverInfoTypeType, TestingService2.InputSettingsType itemSettings, string username, string password, string windowsUsername, string windowsPassword, Core.TestingService2.albinService service, string messageConnectionPassword)
        {
            // Stays null when the call fails and ExceptionHandler.ProcessException does not throw;
            // the caller then returns an empty collection.
            TestingService2.UserListUser[] userList = null;
            try
            {
                // When server is not domain user is entered like DOMAINNAME\USERNAME
                // We need to get userName and windowsUserName separatly
                string user = username;
                string pass = password;

                // With a Windows user name the user and password fields each carry two lines
                // joined by a carriage return and line feed, for example "fax1" and "admin" become
                // "fax1", CRLF, "admin".
                if (!string.IsNullOrEmpty(windowsUsername))
                {
                    user = string.Format("{0}\r\n{1}", username, windowsUsername);
                    pass = string.Format("{0}\r\n{1}", password, windowsPassword);
                }

                // The license element is built for the GetUserList operation with the connector's
                // message connection password.
                service.credentials = GaltarixLicensing.GetAlbinLicenseElement2("GetUserList", "process", messageConnectionPassword);

                TestingService2.GetUserList getUserList = new TestingService2.GetUserList();
                getUserList.faxserver = new TestingService2.GetUserListFaxserver();
                getUserList.faxserver.ServerInfo = new TestingService2.ServerInfoType();
                getUserList.faxserver.ServerInfo.Path = host;
                // TypeSpecified must be true for the XML serializer to send Type, since the type
                // field is paired with a Specified flag.
                getUserList.faxserver.ServerInfo.Type = serverInfoTypeType;
                getUserList.faxserver.ServerInfo.TypeSpecified = true;

                // To support non domain users
                getUserList.User = user;
                getUserList.Password = pass;
                // The group is sent as an empty string; the itemSettings argument is not used in
                // this request.
                getUserList.faxserver.Group = string.Empty;

                // The call's result array is returned to the caller, which turns it into FaxUser
                // objects.
                userList = service.GetFaxUserList(getUserList);
            }
            catch (Exception ex)
            {
                // This catch does not rethrow, so a failed query reaches the caller as a null
                // array unless the handler throws.
                ExceptionHandler.ProcessException(ex);
            }

            return userList;
        }

        /// <summary>
        /// Gets the fax users using passed details of fax source import.
        /// </summary>
        /// <param name="importFaxServer">
        /// The import fax server.
        /// </param>
        /// <returns>
        /// The Fax User Collection.
        /// </returns>
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        private FaxUserCollection GetFaxUsers(ImportFaxServer importFaxServer)
        {
            // Returned empty when the service yields no users.
            FaxUserCollection faxUserCollection = new FaxUserCollection();
            Core.TestingService2.albinService albinService = new Core.TestingService2.albinService();
            // Used only when the fax server's credentials are kept in external storage.
            RetrieveSecureStorageHelper retriever = new RetrieveSecureStorageHelper();

            try
            {
                // Configure static WSDL URL
                albinService.Url = importFaxServer.Connector + "/soap/albin";

                // Runs before the SOAP call made through the albin client.
                CertificateHelper.ApplyCertificateCheck();

                // The settings built here are passed on to the query overload, which does not use
                // them.
                TestingService2.InputSettingsType itemSettings = this.SetupFaxSettingsType(importFaxServer);
                ((TestingService2.FaxServerType)itemSettings.specific.Item).Filter = new TestingService2.FilterType();
                // FaxServer is the default; CapiFaxQueue maps to itself, NetBiosFaxQueue to
                // AdminFaxQueue and FTFaxServer to Info, and any other type keeps FaxServer.
                TestingService2.ServerInfoTypeType serverInfoTypeType = TestingService2.ServerInfoTypeType.FaxServer;
                if (importFaxServer.FaxServerType == (short)FaxServerType.FaxServer)
                {
                    serverInfoTypeType = TestingService2.ServerInfoTypeType.FaxServer;
                }
                else if (importFaxServer.FaxServerType == (short)FaxServerType.CapiFaxQueue)
                {
                    serverInfoTypeType = TestingService2.ServerInfoTypeType.CapiFaxQueue;
                }
                else if (importFaxServer.FaxServerType == (short)FaxServerType.NetBiosFaxQueue)
                {
                    serverInfoTypeType = TestingService2.ServerInfoTypeType.AdminFaxQueue;
                }
                else if (importFaxServer.FaxServerType == (short)FaxServerType.FTFaxServer)
                {
                    serverInfoTypeType = TestingService2.ServerInfoTypeType.Info;
                }

                if (importFaxServer.UserNamePasswordCredentialStorageType == CredentialStorageType.External)
                {
                    // The two values come back in the order the secrets are requested: index 0
                    // holds the user name and index 1 the password.
                    StringCollection creds = retriever.GetTwoValuesFromExternalStorage(importFaxServer.UserNameSecret, importFaxServer.PasswordSecret);
                    importFaxServer.UserName = creds[0];
                    importFaxServer.Password = creds[1];
                }

                if (importFaxServer.WindowsCredentialStorageType == CredentialStorageType.External)
                {
                    // Windows credentials are resolved the same way, independently of the fax user
                    // credentials.
                    StringCollection creds = retriever.GetTwoValuesFromExternalStorage(importFaxServer.WindowsUserNameSecret, importFaxServer.WindowsPasswordSecret);
                    importFaxServer.WindowsUserName = creds[0];
                    importFaxServer.WindowsPassword = creds[1];
                }

                // A Windows user name, when set, is joined with the fax user name by the overload;
                // ConnectorPassword is used for the license element.
                TestingService2.UserListUser[] faxUsers = this.GetFaxUsers(
                    importFaxServer.Host,
                    serverInfoTypeType,
                    itemSettings,
                    importFaxServer.UserName,
                    importFaxServer.Password,
                    importFaxServer.WindowsUserName,
                    importFaxServer.WindowsPassword,
                    albinService,
                    importFaxServer.ConnectorPassword);

                // A null array or null entries are skipped, so the result holds only real users.
                if (faxUsers != null)
                {
                    for (int j = 0; j < faxUsers.Length; j++)
                    {
                        if (faxUsers[j] != null)
                        {
                            FaxUser faxUser = new FaxUser();
                            faxUser.Name = faxUsers[j].UserId;
                            // Each user's extension list is copied in order; a user with no list
                            // keeps an empty Extensions collection.
                            if (faxUsers[j].ExtensionList != null)
                            {
                                for (int k = 0; k < faxUsers[j].ExtensionList.Length; k++)
                                {
                                    faxUser.Extensions.Add(faxUsers[j].ExtensionList[k]);
                                }
                            }

                            faxUserCollection.Add(faxUser);
                        }
                    }
                }
            }
            finally
            {
                // Only clears the local reference; no catch here, so exceptions other than those
                // the overload swallows reach the public GetFaxUsers.
                if (albinService != null)
                {
                    albinService = null;
                }
            }

            return faxUserCollection;
        }

        /// <summary>
        /// The InternalTestMailbox method.
        /// </summary>
        /// <param name="importSource">
        /// The import source.
        /// </param>
        /// <param name="importMessageConnector">
        /// The import message connector.
        /// </param>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is needed as we are porting Galtarix message Connector code")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "we need to port old code as it is, Hence no changes are required.")]
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", Justification = "we need to port old code as it is, Hence no chnages are required.")]
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "catch all exceptions")]
        [SuppressMessage("Microsoft.Design", "CA1026:Default parameters should not be used", Justification = "need to use default parameters")]
        [SuppressMessage("Microsoft.Design", "CA1021:Does Not Require OutParameter", Justification = "Mathed should return two return types")]
        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "we need to port Old code as it is, Hence no changes required.")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "this is ok for now")]
        [SuppressMessage("Microsoft.Globalization", "CA1305", Justification = "This is needed as we are porting Galtarix message Connector code")]
        private void InternalTestMailbox(ImportSource importSource, ImportMessageConnector importMessageConnector)
        {
            // Created before the try so the finally block can clear it.
            Core.TestingService2.albinService albinService = new Core.TestingService2.albinService();
            try
            {
                CertificateHelper.ApplyCertificateCheck();
                // Configure static WSDL URL
                albinService.Url = importMessageConnector.MessageConnectionUrl + "/soap/albin";

                // Only the seven listed source types are tested; for any other type the method
                // returns without calling the connector.
                if ((importSource.ImportSourceType == (short)ImportSourceType.Email) ||
                    (importSource.ImportSourceType == (short)ImportSourceType.Exchange) ||
                    (importSource.ImportSourceType == (short)ImportSourceType.EmailOffice365) || (importSource.ImportSourceType == (short)ImportSourceType.FTP) ||
                    (importSource.ImportSourceType == (short)ImportSourceType.FTPS) || (importSource.ImportSourceType == (short)ImportSourceType.MicrosoftTeams) ||
                    (importSource.ImportSourceType == (short)ImportSourceType.FileShare))
                {
                    // Passwords and user names from external storage are written into the
                    // connector and settings objects before they are read below.
                    this.PopulateCredentialsFromExternalStorage(importSource.Settings, importMessageConnector);

                    // Email settings get mail server settings and file settings get watched folder
                    // settings; any other settings type gives null here and fax sources are built
                    // below instead.
                    TestingService2.InputSettingsType itemSettings = this.SetupSettingsType(importSource);

                    // For Email And Fax check whether the host address combination conflicts with an existing one
                    if (importSource.Settings is EmailImportSourceSettings)
                    {
                        EmailImportSourceSettings emailImportSourceSettings = importSource.Settings as EmailImportSourceSettings;
                        if (!string.IsNullOrEmpty(emailImportSourceSettings.Url))
                        {
                            // The Url and Host are whitelisted before they are sent to the
                            // connector, even if the connection was checked when saved.
                            Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(emailImportSourceSettings.Url);
                        }

                        if (!string.IsNullOrEmpty(emailImportSourceSettings.Host))
                        {
                            Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(emailImportSourceSettings.Host);
                        }
                    }

                    if (importSource.Settings is FaxServerImportSourceSettings)
                    {
                        FaxServerImportSourceSettings faxServerImportSourceSettings = (FaxServerImportSourceSettings)importSource.Settings;
                        if (!string.IsNullOrEmpty(faxServerImportSourceSettings.Host))
                        {
                            Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(faxServerImportSourceSettings.Host);
                        }

                        // Fax sources replace whatever SetupSettingsType returned with settings
                        // built from the source name and poll cycle.
                        itemSettings = this.CreateInputSettingType(importSource.Identity.Name, faxServerImportSourceSettings.PollCycleInSeconds);
                        Core.TestingService2.FaxServerType faxUserHost = new TestingService2.FaxServerType();
                        faxUserHost.ServerInfo = new TestingService2.ServerInfoType();
                        faxUserHost.ServerInfo.Path = faxServerImportSourceSettings.Host;

                        // Same type mapping as in SetupFaxSettingsType, except that FTFaxServer
                        // also sends the operation mode, cast numerically through int.
                        if (faxServerImportSourceSettings.FaxServerType == (short)FaxServerType.FaxServer)
                        {
                            faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.FaxServer;
                        }
                        else if (faxServerImportSourceSettings.FaxServerType == (short)FaxServerType.CapiFaxQueue)
                        {
                            faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.CapiFaxQueue;
                        }
                        else if (faxServerImportSourceSettings.FaxServerType == (short)FaxServerType.NetBiosFaxQueue)
                        {
                            faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.AdminFaxQueue;
                        }
                        else if (faxServerImportSourceSettings.FaxServerType == (short)FaxServerType.FTFaxServer)
                        {
                            faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.Info;
                            faxUserHost.ServerInfo.Mode = (TestingService2.ServerInfoTypeMode)(int)faxServerImportSourceSettings.OperationMode;
                        }

                        faxUserHost.ServerInfo.TypeSpecified = true;
                        // An empty filter is always attached to the fax settings.
                        faxUserHost.Filter = new TestingService2.FilterType();
                        itemSettings.specific.Item = faxUserHost;
                    }

                    // The request's own credentials use the input-test operation with the
                    // connector's message connection password; the source's credentials are built
                    // separately below.
                    albinService.credentials = GaltarixLicensing.GetAlbinLicenseElement2("input-test", "process", importMessageConnector.MessageConnectionPassword);

                    string[] creds = null;
                    if (importSource.Settings is EmailImportSourceSettings)
                    {
                        // Modern authentication is chosen whenever an OAuth server with a
                        // non-empty id is linked to the source.
                        bool modernAuth = false;
                        EmailImportSourceSettings mailImportSettings = (EmailImportSourceSettings)importSource.Settings;
                        if ((mailImportSettings.OAuthServer != null) && !string.IsNullOrEmpty(mailImportSettings.OAuthServer.Id))
                        {
                            modernAuth = true;
                        }

                        string userName = mailImportSettings.UserName;
                        // For Exchange and MicrosoftTeams sources with a shared mailbox, the user
                        // name is combined with that mailbox by
                        // PassiveInputsProcessor.NormalizeUser.
                        if (importSource.ImportSourceType == (short)ImportSourceType.Exchange || importSource.ImportSourceType == (short)ImportSourceType.MicrosoftTeams)
                        {
                            if (!string.IsNullOrEmpty(mailImportSettings.SharedMailbox))
                            {
                                userName = PassiveInputsProcessor.NormalizeUser(mailImportSettings.UserName, mailImportSettings.SharedMailbox);
                            }
                        }

                        string password = string.Empty;
                        // Without modern authentication, a client secret is appended to the
                        // password on a second line, so the connector receives the password, a
                        // line break and the secret.
                        if (!string.IsNullOrEmpty(mailImportSettings.ClientSecret) && !modernAuth)
                        {
                            password = string.Format("{0}\r\n{1}", mailImportSettings.Password, mailImportSettings.ClientSecret);
                        }
                        else if (modernAuth)
                        {
                            // With modern authentication the access token takes the place of the
                            // password; a null token stops the test with a user exception.
                            AccessTokenInfo accessTokenInfo = PassiveInputsProcessor.GetAccessToken(mailImportSettings);
                            if (accessTokenInfo.AccessToken != null)
                            {
                                password = accessTokenInfo.AccessToken;
                            }
                            else
                            {
                                throw ExceptionHandler.CreateUserException(string.Format("{0}", "Access token cannot be null"));
                            }
                        }
                        else
                        {
                            // Plain password case: no client secret and no OAuth server.
                            password = mailImportSettings.Password;
                        }

                        // The license element's text parts carry the encoded credentials and are
                        // concatenated below.
                        creds = GaltarixLicensing.GetAlbinLicenseElement2("1", userName, password).Text;
                    }
                    else if (importSource.Settings is FileSourceSettings)
                    {
                        // Only cloud file settings carry an authentication type; for other file
                        // sources it stays 0.
                        short authenticationType = 0;
                        if (importSource.Settings is CloudFileImportSourceSettings)
                        {
                            authenticationType = (short)((CloudFileImportSourceSettings)importSource.Settings).AwsS3StorageAuthenticationType;
                        }

                        FileSourceSettings fileSettings = (FileSourceSettings)importSource.Settings;
                        if (authenticationType == (short)AwsS3StorageAuthenticationType.Keyvale) // Added on request for Key-value based authentication for File Source
                        {
                            PassiveInputsProcessor.AmazonIAMTemporaryCredentials tempCreds = PassiveInputsProcessor.GetTempCredsFromServerAndUpdateDict("1", false);
                            // The secret key and the session token are joined on two lines and
                            // passed in the password position.
                            string secretNToken = tempCreds.SecretAccessKey;
                            secretNToken = secretNToken + "\r\n" + tempCreds.SessionToken;
                            creds = GaltarixLicensing.GetAlbinLicenseElement2("1", tempCreds.AccessKeyId, secretNToken).Text;
                            itemSettings.general.AuthType = 2; // Keyvale Mode
                        }
                        else
                        {
                            // Other file sources use their stored user name and password directly.
                            creds = GaltarixLicensing.GetAlbinLicenseElement2("1", fileSettings.UserName, fileSettings.Password).Text;
                        }
                    }
                    else if (importSource.Settings is FaxServerImportSourceSettings)
                    {
                        FaxServerImportSourceSettings faxServerImportSourceSettings = (FaxServerImportSourceSettings)importSource.Settings;
                        string userName = faxServerImportSourceSettings.UserName;
                        string password = faxServerImportSourceSettings.Password;
                        // A Windows user name is added on a second line only for CapiFaxQueue
                        // servers.
                        if (faxServerImportSourceSettings.FaxServerType == (short)FaxServerType.CapiFaxQueue)
                        {
                            bool isDomainUser = !string.IsNullOrEmpty(faxServerImportSourceSettings.WindowsUserName);
                            if (isDomainUser)
                            {
                                userName = string.Format("{0}\r\n{1}", faxServerImportSourceSettings.UserName, faxServerImportSourceSettings.WindowsUserName);
                                password = string.Format("{0}\r\n{1}", faxServerImportSourceSettings.Password, faxServerImportSourceSettings.WindowsPassword);
                            }
                        }

                        creds = GaltarixLicensing.GetAlbinLicenseElement2("1", userName, password).Text;
                    }

                    // The text parts are joined with no separator into the general credentials
                    // field.
                    if (creds != null)
                    {
                        StringBuilder stringBuilder = new StringBuilder();
                        foreach (string str in creds)
                        {
                            stringBuilder.Append(str);
                        }

                        itemSettings.general.credentials = stringBuilder.ToString();
                    }

                    // The connector tests the input with the built settings and reports a status
                    // and an error string.
                    TestingService2.inputtestres inputTestResponse = albinService.InputTest(itemSettings);

                    // File input test has to be handle to have out of the box error code instead of user change
                    if (importSource.Settings is FileSourceSettings && inputTestResponse != null && inputTestResponse.status != null && inputTestResponse.status.Status != TestingService2.MbStatusTypeStatus.ok)
                    {
                        // For file sources the text after the last equals sign is parsed as a
                        // Win32 error code and its message appended; for example an error string
                        // ending in =5 appends the message of Win32 error 5 after a dot.
                        int lastEqualPos = inputTestResponse.status.ErrorString.LastIndexOf('=');
                        // An equals sign at position 0 or no equals sign leads to the plain error
                        // string.
                        if (lastEqualPos > 0)
                        {
                            Win32Exception win32exception = new Win32Exception(int.Parse(inputTestResponse.status.ErrorString.Substring(lastEqualPos + 1)));
                            throw ExceptionHandler.CreateUserException(string.Format("{0}.{1}", inputTestResponse.status.ErrorString, win32exception.Message));
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(inputTestResponse.status.ErrorString);
                        }
                    }

                    // For every other source type a status other than ok is reported with the
                    // connector's error string.
                    if (inputTestResponse.status.Status != TestingService2.MbStatusTypeStatus.ok)
                    {
                        throw ExceptionHandler.CreateUserException(inputTestResponse.status.ErrorString);
                    }
                }
            }
            catch (WebException ex)
            {
                // Only the four statuses in IsConnectionException become
                // FailedToEstablishConnectionToMessageConnectionUrl, which TestMailbox treats as a
                // reason to try the next connector.
                if (this.IsConnectionException(ex))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToEstablishConnectionToMessageConnectionUrl, ex, importMessageConnector.Identity.Name);
                }
                else
                {
                    // Other web errors become faults; exceptions of other types are not caught
                    // here and reach TestMailbox unchanged.
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            finally
            {
                if (albinService != null)
                {
                    // Only clears the local reference to the client.
                    albinService = null;
                }
            }
        }

        /// <summary>
        /// PopulateCredentialsFromExternalStorage.
        /// </summary>
        /// <param name="importSourceSettings">
        /// The Import Source Settings.
        /// </param>
        /// <param name="importMessageConnector">
        /// The Import Message Connector.
        /// </param>
        private void PopulateCredentialsFromExternalStorage(ImportSourceSettings importSourceSettings, ImportMessageConnector importMessageConnector)
        {
            RetrieveSecureStorageHelper retriever = new RetrieveSecureStorageHelper();
            // The connector's secrets are resolved only when its storage type is external and each
            // secret is set.
            if (importMessageConnector.CredentialStorageType == CredentialStorageType.External)
            {
                if (!string.IsNullOrEmpty(importMessageConnector.MessageConnectionPasswordSecret))
                {
                    importMessageConnector.MessageConnectionPassword = retriever.GetSingleValueFromExternalStorage(importMessageConnector.MessageConnectionPasswordSecret);
                }

                if (!string.IsNullOrEmpty(importMessageConnector.AdminPasswordSecret))
                {
                    importMessageConnector.AdminPassword = retriever.GetSingleValueFromExternalStorage(importMessageConnector.AdminPasswordSecret);
                }
            }

            EmailImportSourceSettings emailImportSourceSettings = importSourceSettings as EmailImportSourceSettings;
            // Email credentials are resolved only when the email settings use external storage.
            if ((emailImportSourceSettings != null) && (emailImportSourceSettings.CredentialStorageType == CredentialStorageType.External))
            {
                // Modern Auth
                if ((emailImportSourceSettings.OAuthServer != null) && !string.IsNullOrEmpty(emailImportSourceSettings.OAuthServer.Id))
                {
                    // With an OAuth server only the user name is fetched, because the access token
                    // takes the place of the password.
                    emailImportSourceSettings.UserName = retriever.GetSingleValueFromExternalStorage(emailImportSourceSettings.UserNameSecret);
                }
                else
                {
                    // Index 0 holds the user name and index 1 the password, in the order the
                    // secrets are requested.
                    StringCollection twoValuesFromExternalStorage = retriever.GetTwoValuesFromExternalStorage(emailImportSourceSettings.UserNameSecret, emailImportSourceSettings.PasswordSecret);
                    emailImportSourceSettings.UserName = twoValuesFromExternalStorage[0];
                    emailImportSourceSettings.Password = twoValuesFromExternalStorage[1];
                }
            }

            FaxServerImportSourceSettings faxServerImportSourceSettings = importSourceSettings as FaxServerImportSourceSettings;
            if (faxServerImportSourceSettings != null)
            {
                // Fax credentials and Windows credentials are resolved independently by their own
                // storage types.
                if (faxServerImportSourceSettings.CredentialStorageType == CredentialStorageType.External)
                {
                    StringCollection twoValuesFromExternalStorage = retriever.GetTwoValuesFromExternalStorage(faxServerImportSourceSettings.UserNameSecret, faxServerImportSourceSettings.PasswordSecret);
                    faxServerImportSourceSettings.UserName = twoValuesFromExternalStorage[0];
                    faxServerImportSourceSettings.Password = twoValuesFromExternalStorage[1];
                }

                if (faxServerImportSourceSettings.WindowsCredentialStorageType == CredentialStorageType.External)
                {
                    StringCollection twoValuesFromExternalStorage = retriever.GetTwoValuesFromExternalStorage(faxServerImportSourceSettings.WindowsUserNameSecret, faxServerImportSourceSettings.WindowsPasswordSecret);
                    faxServerImportSourceSettings.WindowsUserName = twoValuesFromExternalStorage[0];
                    faxServerImportSourceSettings.WindowsPassword = twoValuesFromExternalStorage[1];
                }

                // No else path.
            }

            FileSourceSettings fileSourceSettings = importSourceSettings as FileSourceSettings;
            // File source credentials are resolved the same way when their storage type is
            // external.
            if ((fileSourceSettings != null) && (fileSourceSettings.CredentialStorageType == CredentialStorageType.External))
            {
                StringCollection twoValuesFromExternalStorage = retriever.GetTwoValuesFromExternalStorage(fileSourceSettings.UserNameSecret, fileSourceSettings.PasswordSecret);
                fileSourceSettings.UserName = twoValuesFromExternalStorage[0];
                fileSourceSettings.Password = twoValuesFromExternalStorage[1];
            }
        }

        /// <summary>
        /// The SetupSettingsType.
        /// </summary>
        /// <param name="importSource">
        /// The import source.
        /// </param>
        /// <returns>
        /// Input Settings Type.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private TestingService2.InputSettingsType SetupSettingsType(ImportSource importSource)
        {
            TestingService2.InputSettingsType itemSettings = null;

            // Email settings get mail server settings and file settings get watched folder
            // settings; any other type yields null, and InternalTestMailbox builds fax settings
            // itself.
            if (importSource.Settings is EmailImportSourceSettings)
            {
                // for email and email office365 import type this funcation will be called from account wizard
                itemSettings = this.SetupMailSettingsType(importSource);
            }
            else if (importSource.Settings is FileSourceSettings)
            {
                itemSettings = this.SetupFileSettingsType(importSource);
            }

            // settings for fax import is handled under account wizard in the gui
            return itemSettings;
        }

        /// <summary>
        /// The CreateInputSettingsType.
        /// </summary>
        /// <param name="name">
        /// The mailbox name.
        /// </param>
        /// <param name="pollCycle">
        /// The Poll time.
        /// </param>
        /// <returns>
        /// Input Settings Type.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private TestingService2.InputSettingsType CreateInputSettingType(string name, int pollCycle)
        {
            TestingService2.InputSettingsType itemSettings = new TestingService2.InputSettingsType();
            itemSettings.general = new TestingService2.InputSettingsTypeGeneral();
            itemSettings.general.DisplayName = name;
            // The poll cycle is written in invariant form, so 60 seconds becomes "60".
            itemSettings.general.IdlePollCycle = pollCycle.ToString(CultureInfo.InvariantCulture);
            // The specific part is left empty for the caller to fill in with a server or folder
            // description.
            itemSettings.specific = new TestingService2.SpecificSettingsType();

            return itemSettings;
        }

        /// <summary>
        /// The CreateEmailInputSettingsType.
        /// </summary>
        /// <param name="name">
        /// The mailbox name.
        /// </param>
        /// <param name="pollCycle">
        /// The Poll time.
        /// </param>
        /// <param name="emailImportSourceSettings">
        /// The email import source settings.
        /// </param>
        /// <returns>
        /// Input Settings Type.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private TestingService2.InputSettingsType CreateInputEmailSettingType(string name, int pollCycle, EmailImportSourceSettings emailImportSourceSettings)
        {
            TestingService2.InputSettingsType itemSettings = new TestingService2.InputSettingsType();
            itemSettings.general = new TestingService2.InputSettingsTypeGeneral();
            itemSettings.general.DisplayName = name;
            itemSettings.general.IdlePollCycle = pollCycle.ToString(CultureInfo.InvariantCulture);

            // An OAuth server with a non-empty id sets AuthType to 1 and turns OAuth2 on;
            // EnableOAuth2Specified must be true for that flag to be serialized.
            if ((emailImportSourceSettings != null) && (emailImportSourceSettings.OAuthServer != null) && !string.IsNullOrEmpty(emailImportSourceSettings.OAuthServer.Id))
            {
                itemSettings.general.AuthType = 1;
                itemSettings.general.EnableOAuth2 = true;
                itemSettings.general.EnableOAuth2Specified = true;
            }

            itemSettings.specific = new TestingService2.SpecificSettingsType();

            return itemSettings;
        }

        /// <summary>
        /// Builds watched folder settings for a file source from its polling, subfolder, detection
        /// and trigger options, for the connector's input test.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private TestingService2.InputSettingsType SetupFileSettingsType(ImportSource importSource)
        {
            // A direct cast, so only file settings may reach this method; SetupSettingsType checks
            // that before calling.
            FileSourceSettings fileImportSourceSettings = (FileSourceSettings)importSource.Settings;

            TestingService2.InputSettingsType itemSettings = this.CreateInputSettingType(importSource.Identity.Name, fileImportSourceSettings.PollCycleInSeconds);

            TestingService2.WatchedFolderType ftpHost = new TestingService2.WatchedFolderType();

            ftpHost.WatchedPath = fileImportSourceSettings.WatchedFolder;

            // The subfolder depth is clamped to the range 1 to maxSubFolderLevel: 0 or less
            // becomes 1, 45 becomes 30 and 7 stays 7.
            if (fileImportSourceSettings.MaximumSubfolderLevelToPoll <= 0)
            {
                ftpHost.MaxSubfolderLevel = 1;
            }
            else if (fileImportSourceSettings.MaximumSubfolderLevelToPoll > maxSubFolderLevel)
            {
                ftpHost.MaxSubfolderLevel = maxSubFolderLevel;
            }
            else
            {
                ftpHost.MaxSubfolderLevel = (uint)fileImportSourceSettings.MaximumSubfolderLevelToPoll;
            }

            // Empty folder structures are deleted unless the source keeps its folder tree after
            // import.
            ftpHost.DeleteEmptyFolderStructures = !fileImportSourceSettings.KeepFolderTreeAfterImportingFiles;

            // Watched folder and subfolders gives All, the watched folder only gives None,
            // subfolders only gives AllSubfolders; with neither, SubfolderProcessing keeps its
            // default.
            if (fileImportSourceSettings.IncludeWatchedFolder && fileImportSourceSettings.ProcessSubfolders)
            {
                ftpHost.SubfolderProcessing = TestingService2.WatchedFolderTypeSubfolderProcessing.All;
            }
            else if (fileImportSourceSettings.IncludeWatchedFolder && !fileImportSourceSettings.ProcessSubfolders)
            {
                ftpHost.SubfolderProcessing = TestingService2.WatchedFolderTypeSubfolderProcessing.None;
            }
            else if (!fileImportSourceSettings.IncludeWatchedFolder && fileImportSourceSettings.ProcessSubfolders)
            {
                ftpHost.SubfolderProcessing = TestingService2.WatchedFolderTypeSubfolderProcessing.AllSubfolders;
            }

            // Extension-based detection searches by the extension mask; every other mode searches
            // by the trigger mask.
            if (fileImportSourceSettings.FileDetectionMode == (short)FileDetectionMode.ExtensionBased)
            {
                ftpHost.FileSearchMask = fileImportSourceSettings.FileExtensionMask;
            }
            else
            {
                ftpHost.FileSearchMask = fileImportSourceSettings.TriggerMask;
            }

            ftpHost.FileDetectionMode = new TestingService2.WatchedFolderTypeFileDetectionMode();

            // Extension-based detection takes precedence; otherwise the trigger file mode selects
            // post-evaluation, pre-evaluation or no trigger evaluation, and any other value leaves
            // the mode unset.
            if (fileImportSourceSettings.FileDetectionMode == (short)FileDetectionMode.ExtensionBased)
            {
                ftpHost.FileDetectionMode.Mode = TestingService2.WatchedFolderTypeFileDetectionModeMode.ExtensionBased;
            }
            else if (fileImportSourceSettings.TriggerFileMode == (short)TriggerFileMode.PostProcessingTriggerFiles)
            {
                ftpHost.FileDetectionMode.Mode = TestingService2.WatchedFolderTypeFileDetectionModeMode.FileMaskPostEvaluationTriggerEvaluation;
            }
            else if (fileImportSourceSettings.TriggerFileMode == (short)TriggerFileMode.PreProcessingTriggerFiles)
            {
                ftpHost.FileDetectionMode.Mode = TestingService2.WatchedFolderTypeFileDetectionModeMode.FileMaskPreEvaluationTriggerEvaluation;
            }
            else if (fileImportSourceSettings.TriggerFileMode == (short)TriggerFileMode.NoTriggerFiles)
            {
                ftpHost.FileDetectionMode.Mode = TestingService2.WatchedFolderTypeFileDetectionModeMode.FileMaskNoTriggerEvaluation;
            }

            // The not-modified time is cast to uint, so a negative value wraps around to a large
            // number.
            ftpHost.FileDetectionMode.SecondsToAllow = (uint)fileImportSourceSettings.FileNotModifiedSinceTime;

            // A replacement extension is sent only when trigger files are renamed.
            if (fileImportSourceSettings.TriggerFileHandling == (short)TriggerFileHandlingMode.TriggerFileRenameExtension)
            {
                ftpHost.FileDetectionMode.TriggerChangeToExtension = fileImportSourceSettings.TriggerFileExtensionRename;
            }

            // Trigger file content is included only for mask-based detection; the Specified flag
            // below is always true, so the default value is sent in extension mode.
            if (fileImportSourceSettings.FileDetectionMode != (short)FileDetectionMode.ExtensionBased)
            {
                ftpHost.FileDetectionMode.IncludeTriggerFileContent = fileImportSourceSettings.ImportTriggerFile;
            }

            ftpHost.FileDetectionMode.IncludeTriggerFileContentSpecified = true;

            // The import mode is sent as a new, default object.
            ftpHost.FileImportMode = new TestingService2.WatchedFolderTypeFileImportMode();

            itemSettings.specific.Item = ftpHost;
            return itemSettings;
        }

        /// <summary>
        /// The SetupFaxSettingsType.
        /// </summary>
        /// <param name="importFaxServer">
        /// The import fax server object.
        /// </param>
        /// <returns>
        /// Input Settings Type.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private TestingService2.InputSettingsType SetupFaxSettingsType(ImportFaxServer importFaxServer)
        {
            // The name and poll cycle come from the fax server description.
            TestingService2.InputSettingsType itemSettings = this.CreateInputSettingType(importFaxServer.Name, importFaxServer.PollCycleInSeconds);

            TestingService2.FaxServerType faxUserHost = new TestingService2.FaxServerType();
            faxUserHost.ServerInfo = new TestingService2.ServerInfoType();
            faxUserHost.ServerInfo.Path = importFaxServer.Host;

            // Same mapping as in GetFaxUsers; here FTFaxServer gets no operation mode and no
            // filter is attached, since GetFaxUsers adds the filter itself.
            if (importFaxServer.FaxServerType == (short)FaxServerType.FaxServer)
            {
                faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.FaxServer;
            }
            else if (importFaxServer.FaxServerType == (short)FaxServerType.CapiFaxQueue)
            {
                faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.CapiFaxQueue;
            }
            else if (importFaxServer.FaxServerType == (short)FaxServerType.NetBiosFaxQueue)
            {
                faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.AdminFaxQueue;
            }
            else if (importFaxServer.FaxServerType == (short)FaxServerType.FTFaxServer)
            {
                faxUserHost.ServerInfo.Type = TestingService2.ServerInfoTypeType.Info;
            }

            // TypeSpecified must be true for the serializer to send the server type.
            faxUserHost.ServerInfo.TypeSpecified = true;

            itemSettings.specific.Item = faxUserHost;

            return itemSettings;
        }

        /// <summary>
        /// The SetupMailSettingsType.
        /// </summary>
        /// <param name="importSource">
        /// The Import DataSource.
        /// </param>
        /// <returns>
        /// The Input Settings Type.
        /// </returns>
        [SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Usage", "CA1801:ReviewUnusedParameters", Justification = "Required")]
        private TestingService2.InputSettingsType SetupMailSettingsType(ImportSource importSource)
        {
            EmailImportSourceSettings mailImportSettings = (EmailImportSourceSettings)importSource.Settings;

            // The email variant also turns on OAuth2 when the source has an OAuth server.
            TestingService2.InputSettingsType itemSettings = this.CreateInputEmailSettingType(importSource.Identity.Name, mailImportSettings.PollCycleInSeconds, mailImportSettings);

            TestingService2.MbMailServerType mbHost = new TestingService2.MbMailServerType();

            mbHost.Host = mailImportSettings.Host;
            // The port is written in invariant form.
            mbHost.Port = mailImportSettings.Port.ToString(CultureInfo.InvariantCulture);

            // Email uses POP, EmailOffice365 uses IMAP, Exchange uses ewstp with the Url as host,
            // and MicrosoftTeams uses GraphEmail with client id, tenant id, subfolder polling and
            // the Url as host.
            if (importSource.ImportSourceType == (short)ImportSourceType.Email)
            {
                mbHost.Protocol = TestingService2.MbMailServerTypeProtocol.POP;
            }
            else if (importSource.ImportSourceType == (short)ImportSourceType.EmailOffice365)
            {
                mbHost.Protocol = TestingService2.MbMailServerTypeProtocol.IMAP;
            }
            else if (importSource.ImportSourceType == (short)ImportSourceType.Exchange)
            {
                // the host field save different url based on the exchange option
                mbHost.Protocol = TestingService2.MbMailServerTypeProtocol.ewstp;
                mbHost.Host = mailImportSettings.Url;
                mbHost.EnableImpersonation = mailImportSettings.EnableImpersonation;
            }
            else if (importSource.ImportSourceType == (short)ImportSourceType.MicrosoftTeams)
            {
                mbHost.Protocol = TestingService2.MbMailServerTypeProtocol.GraphEmail;
                mbHost.ClientId = mailImportSettings.ClientId;
                mbHost.PollSubFolders = mailImportSettings.PollSubfolders;
                mbHost.TenantId = mailImportSettings.TenantId;
                mbHost.Host = mailImportSettings.Url;
            }

            // A poll folder is sent only when one is named; otherwise the connector's default is
            // kept.
            if (!string.IsNullOrEmpty(mailImportSettings.PollFolderName))
            {
                mbHost.PollFolder = mailImportSettings.PollFolderName;
            }

            // Here SSL 0 means Never, 1 means Always and 2 means OnRequest, which differs from the
            // SMTP SSLActive mapping, where 1 means ONREQUEST.
            if (mailImportSettings.SSL == 0)
            {
                // No
                mbHost.Tsl = TestingService2.MbMailServerTypeTsl.Never;
            }
            else if (mailImportSettings.SSL == 1)
            {
                // Yes
                mbHost.Tsl = TestingService2.MbMailServerTypeTsl.Always;
            }
            else if (mailImportSettings.SSL == 2)
            {
                // On request
                mbHost.Tsl = TestingService2.MbMailServerTypeTsl.OnRequest;
            }

            mbHost.KeepOnServer = mailImportSettings.KeepMessageOnServer;
            mbHost.ProcessedFolder = mailImportSettings.ProcessedFolderName;

            // The Exchange host is set to the Url a second time, after the generic settings above.
            if (importSource.ImportSourceType == (short)ImportSourceType.Exchange)
            {
                mbHost.Host = mailImportSettings.Url;
            }

            // The mode is sent only for IMAP, ewstp and GraphEmail, so POP sources keep the
            // default mode.
            if (mbHost.Protocol == TestingService2.MbMailServerTypeProtocol.IMAP || mbHost.Protocol == TestingService2.MbMailServerTypeProtocol.ewstp || mbHost.Protocol == TestingService2.MbMailServerTypeProtocol.GraphEmail)
            {
                mbHost.Mode = (TestingService2.MbMailServerTypeMode)(int)mailImportSettings.Mode;
            }

            itemSettings.specific.Item = mbHost;
            return itemSettings;
        }

        /// <summary>
        /// Validates the session.
        /// </summary>
        /// <param name="sessionId">
        /// The session identifier.
        /// </param>
        /// <param name="validateWithDataCenterSystemSessionId">
        /// Flag to indicate if the DataCenter system session id should also be validated.
        /// </param>
        /// <param name="aclType">
        /// The Access Control List Type.
        /// </param>
        /// <param name="permissionToCheck">
        /// The permission To Check.
        /// </param>
        /// <returns>
        /// The Session.
        /// </returns>
        private Session ValidateSession(string sessionId, bool validateWithDataCenterSystemSessionId = false, AclType aclType = AclType.All, Model.Enumerations.PermissionType permissionToCheck = PermissionType.None)
        {
            Session sessionContext = null;
            // A fresh user service channel factory is made and disposed for each validation.
            using (var userServiceChannelFactory = CoreServicesCommunicator.CreateCoreUserServiceChannelFactory())
            {
                var userServiceClient = userServiceChannelFactory.CreateChannel();
                // The logon protocol is always AgilityServices, and no caller in this class passes
                // true for the data center check.
                sessionContext = userServiceClient.ValidateSession(sessionId, validateWithDataCenterSystemSessionId, aclType, permissionToCheck, LogOnProtocol.AgilityServices);
            }

            return sessionContext;
        }

        /// <summary>
        /// This method is used to cycle through the list of message connectors and checking them against the dalsatix.
        /// </summary>
        /// <param name="importConnection">
        /// The Import Connection.
        /// </param>
        /// <returns>
        /// Import Message Connector collecton.
        /// </returns>
        private ImportMessageConnectorCollection InternalTestImportConnection(ImportConnection importConnection)
        {
            // Gets the pool's active connectors for a pool connection, otherwise the active
            // connectors of the connection itself.
            ImportMessageConnectorCollection activeMessageConnectorCollection = this.GetActiveMessageConnectors(importConnection);

            // The collection returned by GetActiveMessageConnectors is never null, so an empty one
            // is what leads to the no-connectors error.
            if ((activeMessageConnectorCollection != null) && (activeMessageConnectorCollection.Count > 0))
            {
                bool valid = false;
                var tc = activeMessageConnectorCollection;
                foreach (var m in tc)
                {
                    try
                    {
                        // Each connector URL is whitelisted before the connector is contacted; a
                        // rejection is not one of the connection-type codes, so it ends the loop.
                        if (!string.IsNullOrEmpty(m.MessageConnectionUrl))
                        {
                            Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(m.MessageConnectionUrl);
                        }

                        // The stored short mode is cast to the connector mode enum that
                        // InternalTestMessageConnector compares against.
                        ImportConnectorConnectionMode connectionMode = (ImportConnectorConnectionMode)importConnection.Settings.ConnectionMode;

                        // Passing the identity lets a password sent as the literal of asterisks be
                        // replaced with the stored one.
                        this.InternalTestMessageConnector(m, connectionMode, importConnection.Identity);

                        // The first connector that passes ends the loop; later connectors are not
                        // tested.
                        valid = true;
                        break;
                    }
                    catch (Exception e)
                    {
                        var error = ExceptionHandler.GetErrorCode(e);
                        // Connection-type failures move on to the next connector; any other error
                        // ends the test at once.
                        if (!this.IsConnectionFailedException(error))
                        {
                            throw ExceptionHandler.ProcessExceptionAsFault(e, true);
                        }
                    }
                }

                if (!valid)
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorCommunicationFailed);
                }
            }
            else
            {
                // Raised when no connector is active, before any connector is contacted.
                throw ExceptionHandler.CreateUserException("No active message connectors available.");
            }

            // Returns the whole active collection, not just the connector that passed.
            return activeMessageConnectorCollection;
        }

        /// <summary>
        /// The determines whether connection is failed.
        /// </summary>
        /// <param name="errorCode">
        /// The error code.
        /// </param>
        /// <returns>
        /// A value indicating whether connection is failed.
        /// </returns>
        private bool IsConnectionFailedException(ErrorCode errorCode)
        {
            // These three codes are the ones raised when a connector cannot be reached, does not
            // support the needed function, or returns no interface properties; all other codes
            // count as final errors.
            if ((errorCode == ErrorCode.FailedToEstablishConnectionToMessageConnectionUrl)
                    || (errorCode == ErrorCode.MessageConnectorDoesNotSupportImportInputSource)
                    || (errorCode == ErrorCode.MessageConnectorInterfacePropertiesUnavailable))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// This method is used to first determine what type of message connectors we need to check.
        /// </summary>
        /// <param name="importConnection">
        /// The import connection.
        /// </param>
        /// <returns>
        /// The Import Message Connector.
        /// </returns>
        // Don't check if the message connector credentials are correct, we do that later.
        private ImportMessageConnectorCollection GetActiveMessageConnectors(ImportConnection importConnection)
        {
            ImportMessageConnectorCollection activeMessageConnectors = new ImportMessageConnectorCollection();
            // The pool is read only for a pool connector type with a pool identity; a pool type
            // without an identity falls back to the connection's own connectors.
            if (importConnection.Settings.ConnectorType == ImportMessageConnectorType.MessageConnectorPool && importConnection.Settings.MessageConnectorPoolIdentity != null)
            {
                // Read pool from server
                using (var serverServiceChannelFactory = CoreServicesCommunicator.CreateCoreServerServiceChannelFactory())
                {
                    var serverServiceClient = serverServiceChannelFactory.CreateChannel();
                    MessageConnectorPoolIdentity mci = importConnection.Settings.MessageConnectorPoolIdentity;
                    // The pool is read with an empty session id, and only its active connectors
                    // are kept.
                    List<ImportMessageConnector> poolMessageConnectors = serverServiceClient.GetMessageConnectorPool(string.Empty, mci).MessageConnectorCollection.FindAll(item => item.Active);
                    activeMessageConnectors.AddRange(poolMessageConnectors);
                }
            }
            else
            {
                // Only active connectors are kept, in their stored order.
                List<ImportMessageConnector> importConnectors = importConnection.Settings.MessageConnectorCollection.FindAll(item => item.Active);
                activeMessageConnectors.AddRange(importConnectors);
            }

            return activeMessageConnectors;
        }

        /// <summary>
        /// The InternalTestMessageConnector method.
        /// </summary>
        /// <param name="messageConnector">
        /// The message connector.
        /// </param>
        /// <param name="connectionMode">
        /// The connection mode.
        /// </param>
        /// <param name="importConnectionIdentity">
        /// The import connection identity.
        /// </param>
        private void InternalTestMessageConnector(ImportMessageConnector messageConnector, ImportConnectorConnectionMode connectionMode, ImportConnectionIdentity importConnectionIdentity = null)
        {
            tsl1Service tsl1Service = null;

            try
            {
                // The connector URL is used as stored, without a path suffix.
                tsl1Service = new tsl1Service();
                tsl1Service.Url = messageConnector.MessageConnectionUrl;

                // Retrive the passwords from SecureExternalStorage if it was not changed
                if (messageConnector.CredentialStorageType == CredentialStorageType.External)
                {
                    RetrieveSecureStorageHelper retriever = new RetrieveSecureStorageHelper();
                    if (!string.IsNullOrEmpty(messageConnector.MessageConnectionPasswordSecret))
                    {
                        messageConnector.MessageConnectionPassword = retriever.GetSingleValueFromExternalStorage(messageConnector.MessageConnectionPasswordSecret);
                    }

                    if (!string.IsNullOrEmpty(messageConnector.AdminPasswordSecret))
                    {
                        messageConnector.AdminPassword = retriever.GetSingleValueFromExternalStorage(messageConnector.AdminPasswordSecret);
                    }
                }

                if (!string.IsNullOrEmpty(messageConnector.MessageConnectionPassword))
                {
                    // A password equal to the fixed literal of asterisks is replaced with the
                    // stored one, but only when a connection identity is given.
                    if (messageConnector.MessageConnectionPassword == "***************" && importConnectionIdentity != null)
                    {
                        ServerReader server = new ServerReader();
                        ImportConnection existingImportConnection = new ImportConnection();
                        // The stored connection is read through ServerReader directly, without a
                        // session id.
                        existingImportConnection = server.GetImportConnection(importConnectionIdentity);

                        if (existingImportConnection.Settings.MessageConnectorCollection.Count > 0)
                        {
                            // The stored connector is matched by identity id.
                            ImportMessageConnector existingMessageConnector = existingImportConnection.Settings.MessageConnectorCollection.Find(item => item.Identity.Id == messageConnector.Identity.Id);
                            messageConnector.MessageConnectionPassword = existingMessageConnector.MessageConnectionPassword;
                        }
                    }

                    // The license element for GetInterfaceProperties uses the connector password
                    // when one is set, and the operation-only overload otherwise.
                    tsl1Service.credentials = GaltarixLicensing.GetLicenseElement("GetInterfaceProperties", "process", messageConnector.MessageConnectionPassword);
                }
                else
                {
                    tsl1Service.credentials = GaltarixLicensing.GetLicenseElement("GetInterfaceProperties");
                }

                GetInterfaceProperties getInterfaceProperties = new GetInterfaceProperties();
                var nios = tsl1Service.GetInterfaceProperties(getInterfaceProperties);
                // Disposed right after the call and cleared so the finally block does not dispose
                // it twice.
                tsl1Service.Dispose();
                tsl1Service = null;

                if (nios == null)
                {
                    // No interface properties counts as a connection-type failure, so callers
                    // looping over connectors try the next one.
                    throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorInterfacePropertiesUnavailable);
                }
                else
                {
                    bool importMessageSupported = false;
                    bool receiveMessageSupported = false;

                    // Daemon mode needs a supported function whose name contains ReceiveMessage;
                    // every other mode needs one containing DirectReceive. Matching is by
                    // substring.
                    if (connectionMode == ImportConnectorConnectionMode.MessageConnectorDaemon)
                    {
                        bool containsReceiveMessage = Array.Exists(nios.SupportedFunctions, item => item.Contains("ReceiveMessage"));
                        if (containsReceiveMessage)
                        {
                            receiveMessageSupported = true;
                        }
                    }
                    else
                    {
                        bool containsImportMessage = Array.Exists(nios.SupportedFunctions, item => item.Contains("DirectReceive"));
                        if (containsImportMessage)
                        {
                            importMessageSupported = true;
                        }
                    }

                    // Only daemon and direct modes are checked against the result, so a connector
                    // in any other mode passes once properties are returned.
                    if (connectionMode == ImportConnectorConnectionMode.MessageConnectorDaemon && !receiveMessageSupported)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorDoesNotSupportImportInputSource);
                    }
                    else if (connectionMode == ImportConnectorConnectionMode.MessageConnectorDirect && !importMessageSupported)
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.MessageConnectorDoesNotSupportImportInputSource);
                    }
                }
            }
            catch (WebException ex)
            {
                // Only the four statuses in IsConnectionException become
                // FailedToEstablishConnectionToMessageConnectionUrl, naming the connector; other
                // web errors become faults.
                if (this.IsConnectionException(ex))
                {
                    throw ExceptionHandler.CreateUserException(ErrorCode.FailedToEstablishConnectionToMessageConnectionUrl, ex, messageConnector.Identity.Name);
                }
                else
                {
                    throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
                }
            }
            finally
            {
                if (tsl1Service != null)
                {
                    // Disposes a client whose call threw before it could be disposed above.
                    tsl1Service.Dispose();
                }
            }
        }

        /// <summary>
        /// The determines if it is a connection exception.
        /// </summary>
        /// <param name="ex">
        /// The exception.
        /// </param>
        /// <returns>
        /// A value indicating whether exception is a connection exception.
        /// </returns>
        private bool IsConnectionException(WebException ex)
        {
            // ConnectFailure, NameResolutionFailure, ConnectionClosed and Timeout count as
            // connection failures; any other status, such as ProtocolError, does not.
            switch (ex.Status)
            {
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.Timeout:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The Test Message Connector for Fax users.
        /// </summary>
        /// <param name="importConnection">
        /// The import Connection.
        /// </param>
        /// <returns>
        /// The Import Message Connector.
        /// </returns>
        private ImportMessageConnector TestMessageConnectorForFaxUsers(ImportConnection importConnection)
        {
            // Uses the same selection of active connectors as InternalTestImportConnection.
            ImportMessageConnectorCollection activeMessageConnectorCollection = this.GetActiveMessageConnectors(importConnection);

            // Counts tried connectors so the last failure can be recognised without a second pass.
            int iteration = 0;
            StringBuilder messageConnectorNames = new StringBuilder();

            if ((activeMessageConnectorCollection != null) && (activeMessageConnectorCollection.Count > 0))
            {
                foreach (var m in activeMessageConnectorCollection)
                {
                    iteration++;

                    try
                    {
                        // Whitelist and connector test as in InternalTestImportConnection, except
                        // that here any exception moves on to the next connector.
                        if (!string.IsNullOrEmpty(m.MessageConnectionUrl))
                        {
                            Core.Server.WhitelistValidator.ValidateForServiceUrlWhitelist(m.MessageConnectionUrl);
                        }

                        ImportConnectorConnectionMode connectionMode = (ImportConnectorConnectionMode)importConnection.Settings.ConnectionMode;

                        this.InternalTestMessageConnector(m, connectionMode, importConnection.Identity);

                        // The first connector that passes is returned and the rest are not tested.
                        return m;
                    }
                    catch (Exception e)
                    {
                        // MC name added to error messages
                        if (messageConnectorNames.Length > 0)
                        {
                            messageConnectorNames.Append(", ");
                        }

                        // Failed connector names are collected in order and separated by commas,
                        // for example "A, B" after two failures.
                        messageConnectorNames.Append(m.Identity.Name);
                        // Only the last connector's failure throws, citing all collected names and
                        // the last exception as inner error.
                        if (activeMessageConnectorCollection.Count == iteration)
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.FailedToEstablishConnectionToMessageConnectionUrl, e, messageConnectorNames.ToString());
                        }
                    }
                }
            }

            // Reached only when there are no active connectors.
            return null;
        }

        /// <summary>
        /// The get stored passwords.
        /// </summary>
        /// <param name="sessionId">
        /// The session identifier.
        /// </param>
        /// <param name="importSourceToUpdate">
        /// The import source to update.
        /// </param>
        /// <param name="importMessageConnectors">
        /// The import message connectors.
        /// </param>
        private void GetStoredPasswords(string sessionId, ImportSource importSourceToUpdate, ImportMessageConnectorCollection importMessageConnectors)
        {
            // Reads the stored connection unmasked through the public GetImportConnection, which
            // validates the session again and also reads the connector's solution configuration.
            ImportConnection currentImportConnection = this.GetImportConnection(sessionId, importSourceToUpdate.ImportConnectionIdentity, false);

            foreach (ImportSource importSource in currentImportConnection.ImportSources)
            {
                // Stored values are copied only from the source with the same identity id and the
                // same source type.
                if ((importSourceToUpdate.Identity.Id == importSource.Identity.Id) && (importSourceToUpdate.ImportSourceType == importSource.ImportSourceType))
                {
                    if (importSource.Settings is EmailImportSourceSettings)
                    {
                        EmailImportSourceSettings importSourceSettings = importSourceToUpdate.Settings as EmailImportSourceSettings;
                        // A non-empty password not flagged as changed is replaced with the stored
                        // one; an empty password stays empty, and a changed one is kept as sent.
                        if (!string.IsNullOrEmpty(importSourceSettings.Password) && !importSourceSettings.PasswordChanged)
                        {
                            importSourceSettings.Password = (importSource.Settings as EmailImportSourceSettings).Password;
                        }

                        // The client secret follows the same rule, with its own changed flag.
                        if (!string.IsNullOrEmpty(importSourceSettings.ClientSecret) && !importSourceSettings.ClientSecretChanged)
                        {
                            importSourceSettings.ClientSecret = (importSource.Settings as EmailImportSourceSettings).ClientSecret;
                        }
                    }

                    if (importSource.Settings is CloudFileImportSourceSettings)
                    {
                        CloudFileImportSourceSettings cloudFileImportourceSettings = importSourceToUpdate.Settings as CloudFileImportSourceSettings;
                        // For cloud file sources, an unchanged, non-empty access key brings both
                        // the stored access key and the stored password.
                        if (!string.IsNullOrEmpty(cloudFileImportourceSettings.StorageAccessKey) && !cloudFileImportourceSettings.PasswordChanged)
                        {
                            cloudFileImportourceSettings.StorageAccessKey = (importSource.Settings as CloudFileImportSourceSettings).StorageAccessKey;
                            cloudFileImportourceSettings.Password = (importSource.Settings as CloudFileImportSourceSettings).Password;
                        }
                    }

                    if (importSource.Settings is FileSourceSettings)
                    {
                        FileSourceSettings importSourceSettings = importSourceToUpdate.Settings as FileSourceSettings;
                        // File passwords follow the same non-empty and unchanged rule.
                        if (!string.IsNullOrEmpty(importSourceSettings.Password) && !importSourceSettings.PasswordChanged)
                        {
                            importSourceSettings.Password = (importSource.Settings as FileSourceSettings).Password;
                        }
                    }

                    if (importSource.Settings is FaxServerImportSourceSettings)
                    {
                        FaxServerImportSourceSettings importSourceSettings = importSourceToUpdate.Settings as FaxServerImportSourceSettings;
                        // Fax Windows and fax user passwords are handled separately, each with its
                        // own changed flag.
                        if (!string.IsNullOrEmpty(importSourceSettings.WindowsPassword) && !importSourceSettings.WindowsPasswordChanged)
                        {
                            importSourceSettings.WindowsPassword = (importSource.Settings as FaxServerImportSourceSettings).WindowsPassword;
                        }

                        if (!string.IsNullOrEmpty(importSourceSettings.Password) && !importSourceSettings.PasswordChanged)
                        {
                            importSourceSettings.Password = (importSource.Settings as FaxServerImportSourceSettings).Password;
                        }
                    }
                }
            }

            foreach (var importMessageConnector in importMessageConnectors)
            {
                // Each connector passed in is matched to the stored connector with the same
                // identity id.
                ImportMessageConnector selectedMessageConnector = currentImportConnection.Settings.MessageConnectorCollection.Find(a => a.Identity.Id == importMessageConnector.Identity.Id);
                // Unlike the source passwords above, an unchanged connector password is replaced
                // even when the one sent is empty.
                if (!importMessageConnector.MessageConnectorPasswordChanged)
                {
                    importMessageConnector.MessageConnectionPassword = selectedMessageConnector.MessageConnectionPassword;
                }

                if (!importMessageConnector.AdminPasswordChanged)
                {
                    importMessageConnector.AdminPassword = selectedMessageConnector.AdminPassword;
                }
            }
        }
        #endregion

        #region  Private Fields

        /// <summary>
        /// Upper limit for the subfolder depth that SetupFileSettingsType sends for file sources.
        /// </summary>
        private static uint maxSubFolderLevel = 30;
        #endregion
    }
}
