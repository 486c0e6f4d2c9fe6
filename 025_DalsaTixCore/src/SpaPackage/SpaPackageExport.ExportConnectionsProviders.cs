namespace DalsaTix.Core.SpaPackage
{
    using Agility.Common.Validation;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Security;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Integration.GenerativeAI;
    using DalsaTix.Core.Model.Navigation;
    using DalsaTix.Core.Model.OAuthServer;
    using DalsaTix.Core.Model.SourceControl;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Variables;
    using DalsaTix.Core.Scripting;
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Globalization;
    using global::System.IO;
    using global::System.IO.Compression;
    using global::System.Linq;
    using global::System.Security.Cryptography;
    using global::System.Text;
    using global::System.Xml;

    /// <summary>
    /// Provides methods for export of a Spa package from Capture Web Server database based on given input parameters.
    /// </summary>
    public partial class SpaPackageExport
    {
        /// <summary>
        /// The object field for import export helper object
        /// </summary>
        private ImportExportHelper importExportHelper = new ImportExportHelper();
        /// <summary>
        /// Source control item summaries
        /// </summary>
        public SourceControlItemSummaryCollection sourceControlItemsNotCheckedOut =
            new SourceControlItemSummaryCollection();

        /// <summary>
        /// Model and build the Import Connections export package
        /// </summary>
        /// <param name="memoryStream">The memory stream.</param>
        /// <param name="spaPackageImportExportData">SPA package data object</param>
        /// <param name="spaPackageExportHelper">The Export helper that contains the Import Connections to Export</param>
        /// <returns>The stream containing the Import Connections Export package</returns>
        public Stream ExportImportConnectionsPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

            foreach (ImportConnection importConnection in spaPackageExportHelper.ImportConnections)
            {
                // The package data may already hold connections added by earlier steps, so a
                // connection is only added when its Id is not yet present; duplicates in the
                // helper collapse to one entry.
                if (spaPackageImportExportData.ImportConnections.Find(x =>
                     x.Identity.Id == importConnection.Identity.Id) == null)
                {
                    ImportExportPackageSummary<ImportConnectionIdentity> importConnectionSummary =
                        new ImportExportPackageSummary<ImportConnectionIdentity>();
                    {
                        importConnectionSummary.Identity = importConnection.Identity;
                        importConnectionSummary.LastModified = importConnection.LastModifiedDate;
                        importConnectionSummary.LastModifiedBy = importConnection.LastModifiedResource;
                    }

                    spaPackageImportExportData.ImportConnections.Add(importConnectionSummary);
                }
            }

            // The stream is returned untouched; these summaries are written only into the package
            // data object.
            return memoryStream;
        }

        /// <summary>
        /// Model and build the Import Sources export package
        /// </summary>
        /// <param name="memoryStream">The stream containing the Import Sources Export package</param>
        /// <param name="spaPackageImportExportData">SPA package data object</param>
        /// <param name="spaPackageExportHelper">The Export helper that contains the Import Sources to Export</param>
        /// <returns>The stream containing the Import Sources Export package</returns>
        public Stream ExportImportSourcePackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

            foreach (ImportSource importSource in spaPackageExportHelper.ImportSources)
            {
                // The stored summary nests the source identity one level deeper, so the match
                // compares Identity.Identity.Id with the source's Identity.Id.
                if (spaPackageImportExportData.ImportSources.Find(x =>
                     x.Identity.Identity.Id == importSource.Identity.Id) == null)
                {
                    // The summary keeps the connection identity alongside the source identity so
                    // the target can link the source to its connection.
                    ImportSourceSummary ImportSourceSummary = new ImportSourceSummary
                    {
                        Identity = importSource.Identity,
                        ImportConnectionIdentity = importSource.ImportConnectionIdentity
                    };

                    ImportExportPackageSummary<ImportSourceSummary> importSourceSummary = new
                        ImportExportPackageSummary<ImportSourceSummary>
                    {
                        Identity = ImportSourceSummary,
                        LastModified = importSource.LastModifiedDate,
                        LastModifiedBy = importSource.LastModifiedResource
                    };                    
                    spaPackageImportExportData.ImportSources.Add(importSourceSummary);
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Model and build the OAuth servers export package
        /// </summary>
        /// <param name="memoryStream">The stream containing the OAuth servers Export package</param>
        /// <param name="spaPackageImportExportData">SPA package data object</param>
        /// <param name="spaPackageExportHelper">The Export helper that contains the OAuth servers to Export</param>
        /// <returns>The stream containing the OAuth servers Export package</returns>
        public Stream ExportOAuthServersPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

            foreach (OAuthServer oAuthServer in spaPackageExportHelper.OAuthServers)
            {
                // Matching is by Id only, so a server already present keeps its earlier entry and
                // this one is neither cleared nor added.
                if (spaPackageImportExportData.OAuthServers.Find(x =>
                     x.Identity.Identity.Id == oAuthServer.Identity.Id) == null)
                {
                    ImportExportPackageSummary<OAuthServer> importOAuthServerSummary = new ImportExportPackageSummary<OAuthServer>();
                    
                    //Making OAuth server sensitive details Empty
                    oAuthServer.Settings.ClientId = string.Empty;
                    oAuthServer.Settings.ClientSecret = string.Empty;
                    oAuthServer.Settings.ResourceOwnerName = string.Empty;
                    oAuthServer.Settings.ResourceOwnerPassword = string.Empty;
                    // A zero expiry duration is written in place of the source value so the
                    // receiving installation has to set its own.
                    oAuthServer.Settings.AssertionSettings.TokenExpiryDurationInMin = 0;

                    // Tokens and their expiry times are set to null rather than emptied so nothing
                    // cached here is reused after import.
                    oAuthServer.AccessTokenInfo.AccessToken = null;
                    oAuthServer.AccessTokenInfo.RefreshToken = null;
                    oAuthServer.AccessTokenInfo.RefreshTokenExpiry = null;
                    oAuthServer.AccessTokenInfo.AccessTokenExpiry = null;
                    // The server is exported disabled, so it stays inactive on the target until
                    // its secrets are entered again.
                    oAuthServer.AccessTokenInfo.IsServerEnabled = false;

                    {
                        // Unlike the other summaries, the whole OAuth server is stored as the
                        // identity, which is why its secrets are cleared first.
                        importOAuthServerSummary.Identity = oAuthServer;
                        importOAuthServerSummary.LastModified = oAuthServer.LastModifiedDate;
                    }

                    spaPackageImportExportData.OAuthServers.Add(importOAuthServerSummary);
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Model and build the AI providers export package
        /// </summary>
        /// <param name="memoryStream">The stream containing the AI providers Export package</param>
        /// <param name="spaPackageImportExportData">SPA package data object</param>
        /// <param name="spaPackageExportHelper">The Export helper that contains the AI providers to Export</param>
        /// <returns>The stream containing the AI providers Export package</returns>
        public Stream ExportAIProvidersPackage(Stream memoryStream, SpaPackageImportExportData spaPackageImportExportData, SpaPackageExportHelper spaPackageExportHelper)
        {
            ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
            ArgumentValidator.ValidateForNotNull("spaPackageImportExportData", spaPackageImportExportData);

            foreach (var aiProvider in spaPackageExportHelper.AIProviders)
            {
                // Providers are matched on the Id held in their Summary, and only that identity is
                // exported, with no last-modified details.
                if (spaPackageImportExportData.AIAgentProviders.Find(x =>
                     x.Identity.Id == aiProvider.Summary.Identity.Id) == null)
                {
                    ImportExportPackageSummary<AIProviderIdentity> aiProviderSummary =
                        new ImportExportPackageSummary<AIProviderIdentity>();
                    {
                        aiProviderSummary.Identity = aiProvider.Summary.Identity;
                    }
                    spaPackageImportExportData.AIAgentProviders.Add(aiProviderSummary);
                }
            }

            return memoryStream;
        }

        /// <summary>
        /// Method to retrieve the base images folder path
        /// </summary>
        /// <returns>Base Images Folder path</returns>
        private string GetBaseImagesFolderpath()
        {
            // A base image URL that contains a scheme points to an outside location, so there is
            // no local folder and the method returns null.
            if (!GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl.Contains("://"))
            {
                string webFolderPath = FileAccessor.GetWebFolder;
                // When running in the streaming service, the web application folder is reached two
                // levels up from its folder.
                if (webFolderPath.Contains("DalsaTix.StreamingService"))
                {
                    webFolderPath += @"..\..\DalsaTix.Web\";
                }
                else
                {
                    webFolderPath = FileAccessor.GetWebFolder + @"DalsaTix.Web\";
                }

                string actualFolderPath = webFolderPath + @"Forms";
                string baseImageUrl = GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl;

                // The URL is given a leading and trailing slash so that appending it to the Forms
                // path gives one separator on each side, e.g. "images" becomes "/images/" and the
                // path ends in "Forms/images/".
                if (!baseImageUrl.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    baseImageUrl = "/" + baseImageUrl;
                }

                if (!baseImageUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    baseImageUrl = baseImageUrl + "/";
                }

                actualFolderPath += baseImageUrl;

                // The folder is created when missing so later copying of image files has a target.
                if (!Directory.Exists(actualFolderPath))
                {
                    Directory.CreateDirectory(actualFolderPath);
                }

                return actualFolderPath;
            }

            return null;
        }

        /// <summary>
        /// Method to add warnings if missing associations are present in the document types.
        /// </summary>
        /// <param name="spaPackageData">SpaPackageData containing the associations</param>
        /// <param name="documentTypes">DocumentType Identity collection whose parent Document Group is not selected explicitly</param>
        private void AddWaringsToPackageAssociationsForDocumentTypes(
            SpaPackageData spaPackageData,
            DocumentTypeIdentityCollection documentTypes)
        {
            // A null package data object silently skips the warning.
            if (spaPackageData != null)
            {
                // Names are joined with commas and the trailing comma is then dropped, e.g. "A,B,"
                // becomes "A,B"; with no document types the text stays empty.
                string documentTypesName = string.Empty;
                foreach (DocumentTypeIdentity documentType in documentTypes)
                {
                    documentTypesName += documentType.Name + ",";
                }

                // The length check avoids a Substring on an empty string when the collection is
                // empty.
                if (documentTypesName.Length > 0)
                {
                    documentTypesName = documentTypesName.Substring(0, documentTypesName.Length - 1);
                }

                SpaPackageItem spaPackageItemToAdd = new SpaPackageItem
                {
                    ItemIds = new StringCollection(),
                    ItemType = SpaPackageItemType.Warning
                };

                spaPackageItemToAdd.ItemIds.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.SpaPackageExportDocumentTypesNotSelected),
                        documentTypesName));

                // The warning text is added only if the same text is not already among the missing
                // associations, so repeated calls do not duplicate it.
                spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(spaPackageItemToAdd);
            }
        }

        /// <summary>
        /// Method to add warnings if missing associations are present in the document groups.
        /// </summary>
        /// <param name="spaPackageData">SpaPackageData containing the associations</param>
        /// <param name="documentGroupName">Name of the doc group</param>
        private void AddWaringsToPackageAssociationsForDocumentGroup(
            SpaPackageData spaPackageData,
            string documentGroupName)
        {
            if (spaPackageData != null)
            {
                SpaPackageItem spaPackageItemToAdd = new SpaPackageItem
                {
                    ItemIds = new StringCollection(),
                    ItemType = SpaPackageItemType.Warning
                };

                spaPackageItemToAdd.ItemIds.Add(
                    string.Format(
                        CultureInfo.InvariantCulture,
                        ErrorStrings.GetErrorString(ErrorCode.SpaPackageExportDocumentGroupNotSelected),
                        documentGroupName));

                spaPackageData.MissingAssociations.AddUniqueSpaPackageItemId(spaPackageItemToAdd);
            }
        }

        /// <summary>
        /// Method to get the formatter identity collection of the folder types
        /// </summary>
        /// <param name="folderTypes">Folder types</param>
        /// <param name="allFormatterIdentityCollection">Collection of formatter identity</param>
        private void GetFormatterIdentityCollectionOfFolderTypes(
            FolderTypeCollection folderTypes,
            FormatterIdentityCollection allFormatterIdentityCollection)
        {
            if (folderTypes != null)
            {
                // Child folder types are added one level deep only; grandchildren are not walked.
                FolderTypeCollection parentAndChildFolderTypes = new FolderTypeCollection();
                foreach (FolderType folderType in folderTypes)
                {
                    parentAndChildFolderTypes.Add(folderType);
                    if (folderType.ChildFolderTypes != null && folderType.ChildFolderTypes.Count > 0)
                    {
                        parentAndChildFolderTypes.AddRange(folderType.ChildFolderTypes);
                    }
                }

                foreach (FolderType folderType in parentAndChildFolderTypes)
                {
                    var captureFields = folderType.FieldGroups.SelectMany(
                        fg => fg.Fields,
                        (fg, f) => f);

                    foreach (CaptureField captureField in captureFields)
                    {
                        // Formatters with a blank Id are skipped; the collection is added to
                        // directly, so the same formatter may appear more than once.
                        if (captureField.Formatter != null && !String.IsNullOrWhiteSpace(captureField.Formatter.Id))
                        {
                            allFormatterIdentityCollection.Add(captureField.Formatter);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Method to get the formatter identity collection of the DG.
        /// </summary>
        /// <param name="documentGroups">Document groups</param>
        /// <param name="allFormatterIdentityCollection">Collection of formatter identity</param>
        private void GetFormatterIdentityCollectionOfDocumentGroups(
            DocumentGroupCollection documentGroups,
            FormatterIdentityCollection allFormatterIdentityCollection)
        {
            if (documentGroups != null)
            {
                foreach (DocumentGroup documentGroup in documentGroups)
                {
                    var captureFields = documentGroup.DocumentTypes.SelectMany(
                        docType => docType.FieldGroups,
                        (docType, fg) => new
                        {
                            docType = docType,
                            fg = fg
                        }).SelectMany(
                        a => a.fg.Fields,
                        (a, f) => f);

                    foreach (CaptureField captureField in captureFields)
                    {
                        // Table fields hold their formatters on each column, so the columns are
                        // searched instead of the table field itself.
                        if (captureField.FieldType == CaptureFieldType.Table)
                        {
                            foreach (CaptureField columnField in ((TableField)captureField).FieldColumns)
                            {
                                if (columnField.Formatter != null && !String.IsNullOrWhiteSpace(columnField.Formatter.Id))
                                {
                                    allFormatterIdentityCollection.Add(columnField.Formatter);
                                }
                            }
                        }
                        else
                        {
                            if (captureField.Formatter != null && !String.IsNullOrWhiteSpace(captureField.Formatter.Id))
                            {
                                allFormatterIdentityCollection.Add(captureField.Formatter);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Represents whether the given deployment is the base deployment.
        /// </summary>
        /// <param name="deploymentIdentity">The package deployment to be checked.</param>
        /// <returns>True, if the package deployment represents the base deployment.</returns>
        private bool IsBaseDeployment(PackageDeploymentIdentity deploymentIdentity)
        {
            bool isBaseDeployment = false;
            // A missing identity, or one with both Id and Name empty, means the base deployment.
            if (deploymentIdentity == null)
            {
                isBaseDeployment = true;
            }
            else
            {
                isBaseDeployment = string.IsNullOrEmpty(deploymentIdentity.Id) && string.IsNullOrEmpty(deploymentIdentity.Name);
            }
            return isBaseDeployment;
        }

        /// <summary>
        /// Method to set the deployment that needs to be exported in the spa package.
        /// </summary>
        /// <param name="spaPackageImportExportData">Spa package import/export data</param>
        /// <param name="deploymentsToExport">Collection of deployments to be exported</param>
        /// <param name="deploymentIdentity">Deployment identity</param>
        private void SetExportedPackageDeployment(
                    SpaPackageImportExportData spaPackageImportExportData,
                    PackageDeploymentCollection deploymentsToExport,
                    PackageDeploymentIdentity deploymentIdentity)
        {
            // The deployment is reset first so a name or Id that matches nothing leaves it null
            // rather than holding a previous value.
            spaPackageImportExportData.Deployment = null;
            // Name takes precedence over Id; when a name is given, the Id is not used even if no
            // deployment has that name.
            if (!String.IsNullOrEmpty(deploymentIdentity.Name))
            {
                // Names are compared case-insensitively after trimming the requested name only;
                // stored names are not trimmed.
                PackageDeployment deploymentToExport = deploymentsToExport.FirstOrDefault(
                    deployment => deployment.Identity.Name.ToUpperInvariant() == deploymentIdentity.Name.Trim().ToUpperInvariant());
                if (deploymentToExport != null)
                {
                    spaPackageImportExportData.Deployment = deploymentToExport;
                    return;
                }
            }
            else
            {
                // This branch assumes the Id is not null, since Trim is called on it.
                PackageDeployment deploymentToExport = deploymentsToExport.FirstOrDefault(
                            deployment => deployment.Identity.Id.ToUpperInvariant() == deploymentIdentity.Id.Trim().ToUpperInvariant());
                if (deploymentToExport != null)
                {
                    spaPackageImportExportData.Deployment = deploymentToExport;
                }
            }
        }

        /// <summary>
        /// Method to save deployment as an xml file into memory stream.
        /// </summary>
        /// <param name="memoryStream">Memory Stream</param>
        /// <param name="deploymentsXml">Serialized deployment object as in xml</param>
        /// <param name="fileName">Expot file name</param>
        /// <returns>Memory stream with deployment file.</returns>
        private Stream SaveDeploymentAsXml(Stream memoryStream, string deploymentsXml, string fileName) 
        {
            // The deployment XML is placed in a "Deployments" folder inside the package.
            string path = "Deployments";
            
            PackageHelper packageHelper = new PackageHelper();
            packageHelper.CopyStream(packageHelper.CreatePackageStreamFromString(fileName, deploymentsXml, memoryStream, path), memoryStream);

            return memoryStream;
        }

        /// <summary>
        /// Method to get association ids of an import source.
        /// </summary>
        /// <param name="spaPackageData">Import export data</param>
        /// <param name="importSource">import source</param>
        private void GetImportSourceAssociations(SpaPackageData spaPackageData, ImportSource importSource)
        {
            // Scan profiles and processes are only collected when their Id is not blank, and
            // AddUnique keeps each one once.
            if (importSource.DestinationMapping != null)
            {
                if (importSource.DestinationMapping.DocumentPreparationSettings != null
                    && importSource.DestinationMapping.DocumentPreparationSettings.ScanProfile != null
                    && !string.IsNullOrWhiteSpace(importSource.DestinationMapping.DocumentPreparationSettings.ScanProfile.Identity.Id))
                {
                    spaPackageData.ScanVrsProfiles.AddUnique(importSource.DestinationMapping.DocumentPreparationSettings.ScanProfile.Identity);
                }

                if (importSource.DestinationMapping.CreateJobProcess != null
                    && !string.IsNullOrWhiteSpace(importSource.DestinationMapping.CreateJobProcess.Id))
                {
                    spaPackageData.Processes.AddUnique(importSource.DestinationMapping.CreateJobProcess);
                }
            }

            // Only email sources can refer to an OAuth server, which must also be exported for the
            // source to work on the target.
            if (importSource.Settings is EmailImportSourceSettings && ((EmailImportSourceSettings)importSource.Settings).OAuthServer != null
                && !string.IsNullOrWhiteSpace(((EmailImportSourceSettings)importSource.Settings).OAuthServer.Id))
            {
                spaPackageData.OAuthServers.AddUnique(((EmailImportSourceSettings)importSource.Settings).OAuthServer);
            }
        }

        /// <summary>
        /// Method to empty a sensitive fields of Import source.
        /// </summary>
        /// <param name="importSource">import source</param>
        private void EmptyImportSourcePasswords(ImportSource importSource)
        {
            // Each settings type clears its own secret fields; the checks run in this order, so a
            // type matching an earlier branch is not checked again.
            if (importSource.Settings is EmailImportSourceSettings)
            {
                EmailImportSourceSettings emailSettings = importSource.Settings as EmailImportSourceSettings;
                emailSettings.Password = string.Empty;
                emailSettings.ClientSecret = string.Empty;
            }
            else if (importSource.Settings is FaxServerImportSourceSettings)
            {
                ((DalsaTix.Core.Model.Capture.Import.FaxServerImportSourceSettings)importSource.Settings).Password =
                    string.Empty;
            }
            else if (importSource.Settings is CloudFileImportSourceSettings)
            {
                CloudFileImportSourceSettings cloudSettings = importSource.Settings as CloudFileImportSourceSettings;
                cloudSettings.StorageAccessKey = string.Empty;
                cloudSettings.Password = string.Empty;
            }
            else if (importSource.Settings is FileSourceSettings)
            {
                ((DalsaTix.Core.Model.Capture.Import.FileSourceSettings)importSource.Settings).Password = string.Empty;
            }
        }

        /// <summary>
        /// Method to remove any duplicate Business Rules from the Spa package before adding business rule export package
        /// </summary>
        /// <param name="spaPackageImportExportData">Spa package data object</param>
        /// <param name="businessRule">Business Rule</param>
        private void RemoveDuplicateBusinessRules(
            SpaPackageImportExportData spaPackageImportExportData,
            BusinessRule businessRule)
        {
            // A business rule already in the package keeps its existing entry.
            if (spaPackageImportExportData.BusinessRules.Find(x =>
                 x.Identity.Id == businessRule.Identity.Id) == null)
            {
                ImportExportPackageSummary<BusinessRuleIdentity> importConnectionSummary =
                    new ImportExportPackageSummary<BusinessRuleIdentity>();
                {
                    importConnectionSummary.Identity = businessRule.Identity;
                    importConnectionSummary.LastModified = businessRule.LastModifiedDate;
                    // The last modifier is built from the rule's user Id and name, since business
                    // rules keep them as separate fields.
                    importConnectionSummary.LastModifiedBy =
                        new Core.Model.Resources.ResourceIdentity()
                        {
                            Id = businessRule.LastModifiedUser,
                            Name = businessRule.LastModifiedUserName,
                        };
                }

                spaPackageImportExportData.BusinessRules.Add(importConnectionSummary);
            }
        }

        /// <summary>
        /// Method to add associated global variables for the navigation menu.
        /// </summary>
        /// <param name="treenode">Main parent tree node</param>
        /// <param name="spaPackageExportHelper">Spa package export helper</param>
        /// <param name="allSessionVariables">All available session variables</param>
        private void AddAssociatedGlobalVariablesForNavigationMenu(
                    treenode treenode,
                    SpaPackageExportHelper spaPackageExportHelper,
                    SessionVariableCollection allSessionVariables)
        {
            // Only mappings flagged as global variables are resolved, by matching the mapped value
            // to a session variable name.
            foreach (ParamMapping mappeditem in treenode.mappings)
            {
                if (mappeditem.isGlobalVariable)
                {
                    foreach (SessionVariable sessionVariable in allSessionVariables.Where(x => x.Identity.Name == mappeditem.mappedvalue))
                    {
                        spaPackageExportHelper.GlobalVariables.AddUnique(sessionVariable);
                    }
                }
            }

            // Child nodes are walked recursively so variables used anywhere below this node are
            // collected.
            foreach (treenode node in treenode.nodes)
            {
                AddAssociatedGlobalVariablesForNavigationMenu(node, spaPackageExportHelper, allSessionVariables);
            }
        }

        /// <summary>
        /// Method to decrypt encrypted password
        /// </summary>
        /// <param name="password">Encrypted password</param>
        /// <param name="captureSolutionId">Capture Solution Id</param>
        /// <returns>Decrypted Value</returns>
        private string DecryptPassword(
                        string password,
                        string captureSolutionId)
        {
            // An empty or null password returns an empty string without attempting decryption.
            if (string.IsNullOrEmpty(password))
            {
                return string.Empty;
            }

            // The salt is derived per solution Id, so a password can only be decrypted with the Id
            // of the solution it was stored for.
            string salt = PasswordEncryption.GetAesSaltValue(captureSolutionId);

            string decryptedPassword =
                PasswordEncryption.DecryptPassword(password, salt, GlobalSettings.SecurityKey);

            return decryptedPassword;
        }
    }
}
