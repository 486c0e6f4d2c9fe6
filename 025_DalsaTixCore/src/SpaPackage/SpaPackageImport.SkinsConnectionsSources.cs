/*
 * Imports skins, work types, import connections, import sources and OAuth servers from an SPA
 * package into the target system. Each import method deserializes the exported XML and filters the
 * items through CanImportItem, using the package data, the child packages and the user's import
 * options. It then adjusts the accepted items, for example with version upgrades, blanked
 * passwords or encrypted credentials. The shared importExportHelper persists them, and errors and
 * warnings are collected in the SpaPackageImportResult. Several methods convert the
 * databaseVersion string through DBHelper.GetProductVersionInfo and apply conversions only when it
 * compares equal to 7.11 or 7.12.
 */
namespace DalsaTix.Core.SpaPackage
{
    #region using directives

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography.X509Certificates;
    using System.Xml;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Tenants;
    using DalsaTix.Core.Model.Email;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.OAuthServer;
    using DalsaTix.Core.Reporting;
    using DalsaTix.Core.Security;
    using DalsaTix.Core.Server;
    using Galtarix.TaldeRo.Install.Common;

    #region Extensions

    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Users;
    using DalsaTix.Integration.Model;
    #endregion extensions
    #endregion using directives

    /// <summary>
    /// class contains the functionality related to SPA package import.
    /// </summary>
    // ReSharper disable once InconsistentNaming
    public partial class SpaPackageImport
    {
        /// <summary>
        /// Imports Skins during SPA package import.
        /// </summary>
        /// <param name="exportedSkinsCollection">List of all exported Skins in Skin package file</param>
        /// <param name="importOptions">Provides Skin information that user allows to import</param>
        /// <param name="spaPackageImportResult">Contains import results</param>
        /// <param name="spaPackageImportExportData">Package import export data</param>
        /// <param name="childPackagesToImport">List of packages for importing. Format value - SpaPackageImportExportData</param>
        /// <param name="databaseVersion">Version of database</param>
        // ReSharper disable once MemberCanBePrivate.Global
        // ReSharper disable once UnusedMember.Global
        public void InternalImportSkins(ExportedProcessCollection exportedSkinsCollection, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, string databaseVersion)
        {
            // When any required argument is null or the exported collection is empty, the whole
            // skin import is skipped silently, with no exception and no result entry.
            if(importOptions != null && exportedSkinsCollection != null && exportedSkinsCollection.Count > 0 && spaPackageImportResult != null && spaPackageImportExportData != null)
            {
                ExportedProcessCollection skinsCollectionForImport = new ExportedProcessCollection();

                // Each exported skin carries its own XML document, unlike the other artifact
                // types, where the first entry holds the whole collection. The skin is
                // deserialized only to read its SkinId for the filter, and the original exported
                // entry is what gets passed on.
                foreach(ExportedProcess skinInXml in exportedSkinsCollection)
                {
                    Skin skinFile = (Skin)XmlConverter.ConvertFromXml(skinInXml.Xml, typeof(Skin));
                    if(this.CanImportItem(skinFile.SkinId, SpaPackageArtifactType.Skin, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        skinsCollectionForImport.Add(skinInXml);
                    }
                }

                // The version lookup and the helper import run only when at least one skin passed
                // the filter.
                if(skinsCollectionForImport.Count > 0)
                {
                    ProcessImportErrorCollection skinImportErrorCollection = new ProcessImportErrorCollection();
                    // DatabaseVersionInfo is state on the shared helper instance. It is assigned
                    // before ImportSkins is called and stays set for any later calls on the same
                    // helper.
                    this.importExportHelper.DatabaseVersionInfo = DBHelper.GetProductVersionInfo(databaseVersion);
                    
                    // The rollback log is copied to a local because C# cannot pass a property by
                    // ref. ImportSkins receives the same log object that the result holds.
                    RollbackLog rollbackLog = spaPackageImportResult.RollbackLog;

                    this.importExportHelper.ImportSkins(skinsCollectionForImport, skinImportErrorCollection, ref rollbackLog);
                    // Each error entry becomes one result item carrying the identity of the
                    // process it refers to.
                    foreach (ProcessImportError skinImportError in skinImportErrorCollection)
                    {
                        SpaPackageItemImportError<SkinIdentity> importError = new SpaPackageItemImportError<SkinIdentity>();

                        importError.Identity = new SkinIdentity
                        {
                            Id = skinImportError.Process.Id,
                            Name = skinImportError.Process.Name,
                            Version = skinImportError.Process.Version
                        };

                        // Only the first error and the first warning of each skin are reported.
                        // For example, a skin with three errors and no warnings yields one entry
                        // holding Errors[0] and a null Warning.
                        if (skinImportError.Errors != null && skinImportError.Errors.Count > 0)
                        {
                            importError.Error = new ImportErrorsInfo();
                            importError.Error = skinImportError.Errors[0];
                            
                        }

                        if (skinImportError.Warnings != null && skinImportError.Warnings.Count > 0)
                        {
                            importError.Warning = new ImportWarningsInfo();
                            importError.Warning = skinImportError.Warnings[0];                            
                        }

                        // Skins with neither an error nor a warning are not added, so
                        // spaPackageImportResult.Skins lists only skins that had problems.
                        if (importError.Error != null || importError.Warning != null)
                        {
                            spaPackageImportResult.Skins.Add(importError);
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Imports Work Type during SPA package import.
                /// </summary>
        /// <param name="exportedWorkTypes">List of work type data in xml </param>
        /// <param name="importOptions">Provides Work Type information that user allows to import</param>
        /// <param name="spaPackageImportResult">Contains import results</param>
        /// <param name="spaPackageImportExportData">Package import export data</param>
        /// <param name="childPackagesToImport">List of packages for importing. Format value - SpaPackageImportExportData</param>
        /// <param name="databaseVersion">Version of database</param>
        public void InternalImportWorkTypes(SpaExportedItemCollection exportedWorkTypes, SpaPackageImportOptions importOptions, SpaPackageImportResult spaPackageImportResult, SpaPackageImportExportData spaPackageImportExportData, IList<SpaPackageImportExportData> childPackagesToImport, string databaseVersion)
        {
            // The method does nothing when the options, the package data or the exported items are
            // null, or when the item list is empty.
            if(importOptions != null && exportedWorkTypes != null && exportedWorkTypes.Count > 0 && spaPackageImportExportData != null)
            {
                // Only the first exported item is read, because its XML holds the complete
                // WorkQueueDefinitionCollection.
                WorkQueueDefinitionCollection workQueueDefinitionsCollection = (WorkQueueDefinitionCollection) XmlConverter.ConvertFromXml(exportedWorkTypes[0].Xml, typeof(WorkQueueDefinitionCollection));
                WorkQueueDefinitionCollection workQueueDefinitionsWorkCollection = new WorkQueueDefinitionCollection();

                foreach(WorkQueueDefinition workType in workQueueDefinitionsCollection)
                {
                    if(CanImportItem(workType.Identity.Id, SpaPackageArtifactType.WorkQueue, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        if(DBHelper.GetProductVersionInfo(databaseVersion).Compare(new ProductVersionInfo(7, 12, 0, 0)) == ProductVersionComparisonResult.Equal)
                        {
                            this.importExportHelper.UpgradeWorkTypeTo712(workType);
                        }
                        // UpdateCategory is called on the category identity of each accepted work
                        // type before the work type is collected.
                        UpdateCategory(workType.CategoryIdentity);
                        workQueueDefinitionsWorkCollection.Add(workType);
                    }
                }

                // All accepted work types are saved in a single call. OverwriteNonVersionedItems
                // is passed through, and the helper writes its outcome into
                // spaPackageImportResult.
                if(workQueueDefinitionsWorkCollection.Count > 0)
                {
                    this.importExportHelper.SaveWorkQueueDefinitions(workQueueDefinitionsWorkCollection, importOptions.OverwriteNonVersionedItems, spaPackageImportResult);
                }
            }
        }

        /// <summary>
        /// Imports ImportConnections during SPA package import.
        /// </summary>
        /// <param name="resource">The resource used to connect to the server</param>        
        /// <param name="exportedImportConnections">List of ImportConnections data in xml</param>
        /// <param name="importOptions">Provides information regarding ImportConnections that should be imported.</param>
        /// <param name="spaPackageImportResult">Contains import results</param>
        /// <param name="spaPackageImportExportData">Package import export data</param>
        /// <param name="childPackagesToImport">List of packages for importing. Format value - SpaPackageImportExportData</param>
        /// <param name="databaseVersion">Version of database</param>
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
        public void InternalImportConnections(
            ResourceIdentity resource,             
            SpaExportedItemCollection exportedImportConnections,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport,
            string databaseVersion)
        {
            // Unlike the skin and work type imports, missing options, package data or result fail
            // validation through ArgumentValidator instead of being ignored. A null or empty item
            // list is still a silent no-op.
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);
            ArgumentValidator.ValidateForNotNull("spaPackageImportResult", spaPackageImportResult);

            if (exportedImportConnections != null && exportedImportConnections.Count > 0)
            {
                // This flag decides whether passwords are blanked and whether the current
                // connection is saved. It is set back to true for each accepted connection, so a
                // rejection of one connection does not carry over to the next.
                var canImportImpoortSource = true;
                var importConnectionCollection =
                   (ImportConnectionCollection)XmlConverter.ConvertFromXml(
                       exportedImportConnections[0].Xml,
                       typeof(ImportConnectionCollection));
                // The database version is converted once here and reused for every connection in
                // the loop.
                var productVersionInVersioningTable = DBHelper.GetProductVersionInfo(databaseVersion);

                foreach (var importConnection in importConnectionCollection)
                {
                    if (this.CanImportItem(importConnection.Identity.Id, SpaPackageArtifactType.ImportConnection, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        canImportImpoortSource = true;

                        if (importConnection.Settings != null)
                        {
                            // When the settings have neither message connectors nor a connector
                            // pool, one default active connector is built. It gets a fresh GUID
                            // identity and the connection-level URL and passwords. The connector
                            // is built before AssignEmptyPassword runs further down, so it copies
                            // the password values as they came in the package.
                            if (importConnection.Settings.MessageConnectorCollection == null || importConnection.Settings.MessageConnectorCollection.Count == 0)
                            {
                                if (importConnection.Settings.MessageConnectorPoolIdentity == null || string.IsNullOrWhiteSpace(importConnection.Settings.MessageConnectorPoolIdentity.Id))
                                {
                                    var messageConnector = new ImportMessageConnector();
                                    messageConnector.Identity = new MessageConnectorIdentity();
                                    messageConnector.Identity.Id = BinaryConverter.GenerateGuid();
                                    messageConnector.Identity.Name = "Message connector"; // Default Message Connector Name
                                    messageConnector.Active = true;
                                    messageConnector.MessageConnectionUrl = importConnection.Settings.MessageConnectionUrl;
                                    messageConnector.MessageConnectionPassword = importConnection.Settings.MessageConnectionPassword; // Encrypted
                                    messageConnector.AdminPassword = importConnection.Settings.AdminPassword; // Encrypted
                                    importConnection.Settings.MessageConnectorCollection = new ImportMessageConnectorCollection();
                                    importConnection.Settings.MessageConnectorCollection.Add(messageConnector);
                                }
                            }
                            // Outside multi-tenant deployments, a connection that refers to a
                            // message connector pool is rejected. An error naming the connection
                            // is added to the result, and the flag stops the connection from being
                            // saved. In multi-tenant deployments the pool reference passes through
                            // unchanged.
                            if (!ApplicationSettings.IsMultitenantDeployment && importConnection.Settings.MessageConnectorPoolIdentity != null && !string.IsNullOrWhiteSpace(importConnection.Settings.MessageConnectorPoolIdentity.Id))
                            {
                                SpaPackageItemImportError<ImportConnectionIdentity> importConnectionError = new SpaPackageItemImportError<ImportConnectionIdentity>();
                                importConnectionError.Identity = new ImportConnectionIdentity
                                {
                                    Id = importConnection.Identity.Id,
                                    Name = importConnection.Identity.Name
                                };
                                importConnectionError.Error = new ImportErrorsInfo();
                                // The localized error format is filled with the connection name
                                // using InvariantCulture, so the output does not depend on the
                                // server's current culture.
                                importConnectionError.Error.Errors.Add(string.Format(
                                        CultureInfo.InvariantCulture, 
                                        ErrorStrings.GetErrorString(ErrorCode.SpaPackageImportConnectionMessageConnectorMultiTenancy),
                                        importConnection.Identity.Name));
                                spaPackageImportResult.ImportConnections.Add(importConnectionError);
                                canImportImpoortSource = false;                                
                            }
                            // When the database version compares equal to 7.11, the import source
                            // destination mappings are converted first. The failed-email
                            // notification settings are then rebuilt from them. This also runs for
                            // a connection rejected just above, but it only changes the in-memory
                            // object.
                            if (productVersionInVersioningTable.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal)
                            {
                                // The helper returns the converted collection, which replaces the
                                // original, so the email settings update works on the converted
                                // sources.
                                importConnection.ImportSources = this.importExportHelper.UpdateImportSourceDestinationMappings(importConnection.ImportSources);
                                this.UpdateEmailImportNotificationSettings(importConnection.ImportSources);
                            }

                            if (canImportImpoortSource)
                            {
                                // For connections that will be saved, the settings passwords are
                                // reset through AssignEmptyPassword with the connection Id. Each
                                // import source of the connection also goes through
                                // EmptyImportSourcePasswords.
                                importConnection.Settings.AssignEmptyPassword(importConnection.Identity.Id);

                                foreach (var importSource in importConnection.ImportSources)
                                {
                                    this.EmptyImportSourcePasswords(importSource);
                                }
                            }                            
                        }
                        // A connection whose Settings is null skips all settings handling but is
                        // still saved, because the flag stays true for it.
                        if (canImportImpoortSource)
                        {
                            this.importExportHelper.SaveImportConnection(
                           resource,
                           importConnection,
                           importOptions.OverwriteNonVersionedItems,
                           spaPackageImportResult);
                        }
                    }                    
                }
            }
        }


        /// <summary>
        /// Updates failed email notification settings for importSources.
        /// </summary>
        /// <param name="importSources">Import Sources with common import Connection Identity</param>     
        public void UpdateEmailImportNotificationSettings(Model.Capture.Import.ImportSourceCollection importSources)
        {
            // A null collection throws. DestinationMapping, its ErrorHandlingSettings, and the OK
            // and partial notifications are dereferenced without checks, so each source must have
            // them set.
            ArgumentValidator.ValidateForNotNull("importSources", importSources);

            foreach (var importSource in importSources)
            {
                // The failed-import notification settings are created when absent, so the
                // assignments below always have a target.
                if (importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification == null)
                {
                    importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification = new EmailNotificationImportSettings();
                }

                // The recipient list string becomes the EmailTarget of a single To recipient and
                // is not split. A list naming several addresses therefore becomes one recipient
                // whose target is the whole string.
                if (!string.IsNullOrWhiteSpace(importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationRecipientList))
                {
                    RecipientCollection to = new RecipientCollection();
                    to.Add(new Recipient
                        {
                            EmailTarget = importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationRecipientList,
                            RecipientType = (short)RecipientType.To
                        });

                    importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.ToField = to;
                }

                // These three flags are copied on every pass, overwriting whatever the
                // failed-notification settings held before.
                importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.OriginatorField = importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationSendEmailToOriginator;
                importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.PossibilityToIncludeExcludeAttachments = importSource.DestinationMapping.ErrorHandlingSettings.RemoveAttachmentFromOriginalEmail;
                importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.PossibilityToAttachOriginalMessageAsEML = importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationIncludeCompleteEmail;
                
                // The From value is stored the same way, as a single Recipient tagged
                // RecipientType.To, and the failed notification's FromField is replaced only when
                // the value is not blank.
                if (!string.IsNullOrWhiteSpace(importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationFromField))
                {
                    RecipientCollection from = new RecipientCollection();
                    from.Add(new Recipient
                        {
                            EmailTarget = importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationFromField,
                            RecipientType = (short)RecipientType.To
                        });

                    importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.FromField = from;
                }

                // Defaults are applied only when the originator flag just copied is true or a
                // recipient list exists. For example, a false flag with a blank list leaves the
                // settings exactly as copied above.
                if (importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.OriginatorField || !string.IsNullOrWhiteSpace(importSource.DestinationMapping.ErrorHandlingSettings.RejectNotificationRecipientList))
                {
                    importSource.DestinationMapping.ErrorHandlingSettings.EmailImportFailedNotification.UpdateDefaultFailedEmailNotificationSettings();
                }

                // A single collection holding GeneralConstants.DefaultMessageFrom is assigned to
                // both the OK and the partial notifications, replacing any From they had. Both
                // fields then refer to the same collection instance, so a change through one shows
                // in the other.
                var defaultSendGridFromField = new RecipientCollection();
                defaultSendGridFromField.Add(new Recipient
                    { EmailTarget = GeneralConstants.DefaultMessageFrom, RecipientType = (short)RecipientType.To });
                importSource.DestinationMapping.ErrorHandlingSettings.EmailImportOkNotification.FromField =
                    defaultSendGridFromField;
                importSource.DestinationMapping.ErrorHandlingSettings.EmailImportPartialNotification.FromField =
                    defaultSendGridFromField;
            }
        }

        /// <summary>
        /// Imports ImportSources during SPA package import.
        /// </summary>
        /// <param name="exportedImportSources">List of ImportSources data in xml</param>
        /// <param name="importOptions">Provides information regarding ImportSources that should be imported.</param>
        /// <param name="spaPackageImportResult">Contains import results</param>
        /// <param name="spaPackageImportExportData">Package import export data</param>
        /// <param name="childPackagesToImport">List of packages for importing. Format value - SpaPackageImportExportData</param>
        /// <param name="databaseVersion">Version of database</param>
        public void InternalImportSources(
            SpaExportedItemCollection exportedImportSources,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport,
            string databaseVersion)
        {
            // Options and package data are required. A null or empty item list makes the method
            // return without doing anything.
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

            if (exportedImportSources != null && exportedImportSources.Count > 0)
            {
                // As with connections, the first exported item's XML holds the complete source
                // collection.
                var importSourceCollection =
                    (Model.Capture.Import.ImportSourceCollection)XmlConverter.ConvertFromXml(
                        exportedImportSources[0].Xml,
                        typeof(Model.Capture.Import.ImportSourceCollection));

                var importSourceCollectionForImport = new Model.Capture.Import.ImportSourceCollection();

                var productVersionInVersioningTable = DBHelper.GetProductVersionInfo(databaseVersion);

                // At version 7.11 the destination-mapping conversion is applied to the whole
                // collection before filtering. Unlike the connection import, no email notification
                // update follows here.
                if (productVersionInVersioningTable.Compare(new ProductVersionInfo(7, 11, 0, 0)) == ProductVersionComparisonResult.Equal)
                {
                    importSourceCollection = this.importExportHelper.UpdateImportSourceDestinationMappings(importSourceCollection);
                }

                foreach (var importSource in importSourceCollection)
                {
                    if (this.CanImportItem(importSource.Identity.Id, SpaPackageArtifactType.ImportSource, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // The user's option for this source can point it at a different import
                        // connection, and that connection's Id overwrites the Id on the existing
                        // identity object. When no option matches the source Id, the connection
                        // from the package is kept.
                        var importSourceOption = importOptions.ImportSources.FirstOrDefault(item => item.Identity.Identity.Id == importSource.Identity.Id);

                        if (importSourceOption != null)
                        {
                            importSource.ImportConnectionIdentity.Id = importSourceOption.Identity.ImportConnectionIdentity.Id;
                        }

                        // Source passwords are blanked before saving, matching what the connection
                        // import does for the sources it carries.
                        this.EmptyImportSourcePasswords(importSource);

                        // Only sources for which SaveImportSource returns true are collected for
                        // the reference update.
                        if (this.importExportHelper.SaveImportSource(importSource, importOptions.OverwriteNonVersionedItems, spaPackageImportResult))
                        {
                            importSourceCollectionForImport.Add(importSource);
                        }
                    }
                }

                ImportConnectionIdentityCollection importConnectionIdentityCollection = new ImportConnectionIdentityCollection();

                // Grouping keeps the first identity of each group, so sources that share an equal
                // ImportConnectionIdentity contribute one entry.
                importConnectionIdentityCollection.AddRange(
                    importSourceCollectionForImport
                        .GroupBy(x => x.ImportConnectionIdentity)
                        .Select(x => x.First()
                            .ImportConnectionIdentity)
                        );

                // ServerWriter updates the integration references of each connection that received
                // saved sources. It is called even when the collection is empty, for example when
                // no source was saved.
                ServerWriter writer = new ServerWriter();
                writer.UpdateIntegrationReferencesForImportConnections(importConnectionIdentityCollection);
            }
        }

        /// <summary>
        /// Import OAuth Server
        /// </summary>
        /// <param name="resource">The resource used to connect to the server</param>
        /// <param name="exportedOAuthServers">List of OAuth servers for importing</param>
        /// <param name="importOptions">Import options for SPA import.</param>
        /// <param name="spaPackageImportResult">Import result information</param>
        /// <param name="spaPackageImportExportData">Package import export data</param>
        /// <param name="childPackagesToImport">List of packages for importing. Format value - SpaPackageImportExportData</param>
        public void InternalImportOAuthServers(
            ResourceIdentity resource,
            SpaExportedItemCollection exportedOAuthServers,
            SpaPackageImportOptions importOptions,
            SpaPackageImportResult spaPackageImportResult,
            SpaPackageImportExportData spaPackageImportExportData,
            IList<SpaPackageImportExportData> childPackagesToImport)
        {
            // Options and package data are required. A null or empty server list makes the method
            // return without doing anything.
            ArgumentValidator.ValidateForNotNull("importOptions", importOptions);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

            if (exportedOAuthServers != null && exportedOAuthServers.Count > 0)
            {
                Model.OAuthServer.OAuthServerCollection oAuthServerCollection =
                    (Model.OAuthServer.OAuthServerCollection)XmlConverter.ConvertFromXml(
                        exportedOAuthServers[0].Xml,
                        typeof(Model.OAuthServer.OAuthServerCollection));

                foreach (Model.OAuthServer.OAuthServer oAuthServer in oAuthServerCollection)
                {
                    if (this.CanImportItem(oAuthServer.Identity.Id, SpaPackageArtifactType.OAuthServer, spaPackageImportExportData, childPackagesToImport, importOptions))
                    {
                        // Each server that passes CanImportItem needs a matching entry in
                        // importOptions.OAuthServers. The credentials in that entry replace the
                        // packaged ones below.
                        var oAuthServerOption = importOptions.OAuthServers.FirstOrDefault(a => a.Identity.Identity.Id == oAuthServer.Identity.Id);

                        // A new ServerReader fetches the security key for each imported server.
                        // Together with the server Id, the key is an input to both encryption
                        // calls.
                        var serverReader = new ServerReader();
                        string securityKey = serverReader.GetSecurityKey();

                        // The option's client id and secret are copied first and then encrypted in
                        // place. The secret goes through PasswordEncryption.EncryptBasedOnId and
                        // the id through CryptoHelper.Encrypt, two different routines that both
                        // take the server Id and the security key.
                        oAuthServer.Settings.ClientId = oAuthServerOption.Identity.Settings.ClientId;
                        oAuthServer.Settings.ClientSecret = oAuthServerOption.Identity.Settings.ClientSecret;

                        // encrypt client secret
                        oAuthServer.Settings.ClientSecret = DalsaTix.Common.Security.PasswordEncryption.EncryptBasedOnId(
                                            oAuthServer.Settings.ClientSecret,
                                            oAuthServer.Identity.Id,
                                            securityKey);
                        // encrypt client id
                        oAuthServer.Settings.ClientId = DalsaTix.Common.Security.CryptoHelper.Encrypt(
                                            oAuthServer.Settings.ClientId,
                                            oAuthServer.Identity.Id,
                                            securityKey);

                        // The resource owner name and password are taken from the option only for
                        // the ResourceOwnerPasswordCredentialsForClientAuthentication grant. They
                        // are assigned as given, without the encryption applied to the client
                        // credentials.
                        if (oAuthServer.Settings.GrantType == OAuthGrantType.ResourceOwnerPasswordCredentialsForClientAuthentication)
                        {
                            oAuthServer.Settings.ResourceOwnerName = oAuthServerOption.Identity.Settings.ResourceOwnerName;
                            oAuthServer.Settings.ResourceOwnerPassword = oAuthServerOption.Identity.Settings.ResourceOwnerPassword;
                        }

                        // Each server is saved on its own. OverwriteNonVersionedItems is passed
                        // through, and the helper records the outcome in spaPackageImportResult.
                        this.importExportHelper.SaveOAuthServer(resource, oAuthServer, importOptions.OverwriteNonVersionedItems, spaPackageImportResult);
                    }
                }
            }
        }

    }
}
