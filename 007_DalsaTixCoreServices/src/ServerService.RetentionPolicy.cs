using Agility.Common;
using Agility.Common.Validation;
using DalsaTix.Common.Configuration;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.Logging;
using DalsaTix.Common.Utilities;
using DalsaTix.Core.Assets;
using DalsaTix.Core.Audit;
using DalsaTix.Core.Authentication;
using DalsaTix.Core.Capture;
using DalsaTix.Core.DataModel;
using DalsaTix.Core.DocumentTypeVariants;
using DalsaTix.Core.Forms;
using DalsaTix.Core.Integration;
using DalsaTix.Core.Jobs;
using DalsaTix.Core.Management;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Authentication;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Document;
using DalsaTix.Core.Model.Enumerations;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration;
using DalsaTix.Core.Model.Interfaces;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.Jobs;
using DalsaTix.Core.Model.Management;
using DalsaTix.Core.Model.Package;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Processes.Test;
using DalsaTix.Core.Model.QuickApps;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.ThreadPools;
using DalsaTix.Core.Processes;
using DalsaTix.Core.ProcessTest;
using DalsaTix.Core.QuickApps;
using DalsaTix.Core.Resource;
using DalsaTix.Core.RetentionPolicy;
using DalsaTix.Core.Security;
using DalsaTix.Core.Server;
using DalsaTix.Core.SpaPackage;
using DalsaTix.Core.ThreadPools;
using DalsaTix.Core.Users;
using DalsaTix.Integration.Common;
using Galtarix.CEBPM.DataLayer;
using Galtarix.CEBPM.DataLayer.Api.Retention;
using Galtarix.CEBPM.ThinClient.DocumentServices;
using Galtarix.CEBPM.ThinClient.DocumentServices.Common;
using Galtarix.TaldeRo.DocumentServices;
using Microsoft.CSharp;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Reflection;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using DocumentFieldCollection = DalsaTix.Core.Model.Integration.DocumentFieldCollection;

namespace DalsaTix.Core.Services
{
    using Exception = System.Exception;
    [AspNetCompatibilityRequirements(RequirementsMode = AspNetCompatibilityRequirementsMode.Allowed)]
    [SuppressMessage(
        "Microsoft.Maintainability",
        "CA1506: Avoid excessive class coupling",
        Scope  = "class", Justification = "No need to avoid excessive class coupling")]
    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
       
        /// <summary>
        /// Internal Call to the user to create a document from the passed template.
        /// </summary>
        /// <param name="sessionId">binarystring:type:session: </param>
        /// <param name="templatePath">path and filename to the docx file that is to be used for merging</param>
        /// <param name="outFilePath">path where the new merged document is to be saved in the repository</param>
        /// <param name="outFileName">name of the merged output document</param>
        /// <param name="overwrite">bool flag to determine the save behavior</param>
        /// <param name="documentType">Type of document requested - Word/PDF</param>
        /// <param name="saveToRepository">flag to indicate if document has to be saved to the repository or not</param>
        /// <param name="loadFromStore">flag to determine if the document is to be loaded from the flexstore or from the file location</param>
        /// <param name="documentSaveLocationType">document save location - flexstore or file shart specified by documentLocation(2) and FileShareName (3)</param>
        /// <returns>bytes of the document generated in the Response property</returns>
        private CreateDocumentResult InternalCreateDocument(
            string sessionId, string templatePath, string outFilePath,
            string outFileName, bool overwrite, DocumentFieldCollection docFields,
            short documentType, bool saveToRepository, bool loadFromStore, DocumentLocation documentSaveLocationType)
        {
            ArgumentValidator.ValidateStringForNotNullOrEmpty("templatePath", templatePath);
            ArgumentValidator.ValidateForNotNull("docFields", docFields);
            CreateDocumentResult createDocumentOut = new CreateDocumentResult();
            try
            {
                SessionValidator.Validate(ref sessionId, false, (AclType)(-1), PermissionType.None);

                MSWordDocHelper msWordDoc = null;
                string output = string.Empty;

                if (documentType == (short)Model.Enumerations.DocumentType.Word)
                {
                    ArgumentValidator.ValidateStringForNotNullOrEmpty("outFileName", outFileName);
                    if (!ApplicationSettings.IsMultitenantDeployment && !saveToRepository)
                    {
                        ArgumentValidator.ValidateStringForNotNullOrEmpty("outFilePath", outFilePath);
                    }
                    // If the filename has extension then remove it.
                    var indexOfExtension = outFileName.LastIndexOf(".", StringComparison.OrdinalIgnoreCase);
                    if (indexOfExtension > 0)
                    {
                        outFileName = outFileName.Substring(0, indexOfExtension);
                    }
                    else if (indexOfExtension == 0 || string.IsNullOrEmpty(outFileName))
                    {
                        throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameter);
                    }
                    // Output filename will always be a docx so set the extension to docx.
                    outFileName = outFileName + ".docx";

                    msWordDoc = new MSWordDocHelper();
                    var docContent = msWordDoc.CreateDocument(templatePath, outFilePath, outFileName, overwrite, docFields, loadFromStore, documentSaveLocationType, (Model.Enumerations.DocumentType)documentType);
                    createDocumentOut.Document = docContent;
                }
                else if (documentType == (short)Model.Enumerations.DocumentType.PDF)
                {
                    msWordDoc = new MSWordDocHelper();
                    if (loadFromStore)
                    {
                        outFileName = outFileName + BinaryConverter.GenerateGuid() + ".docx";
                        overwrite = true;
                        var docContent = msWordDoc.CreateDocument(templatePath, outFilePath, outFileName, overwrite, docFields, loadFromStore, documentSaveLocationType, (Model.Enumerations.DocumentType)documentType);
                        output = msWordDoc.ConvertDocxToHTML(templatePath, docContent);
                        createDocumentOut.Document = docContent;
                        createDocumentOut.HtmlOutput = output;
                        return createDocumentOut;
                    }
                    else
                    {
                        Uri docPath = null;
                        if (ApplicationSettings.IsMultitenantDeployment)
                        {
                            var generatedDocumentsFolder = Path.GetFullPath(FileAccessor.GetOutputFolder + @"Generated Documents" + @"\");
                            var generatedDocumentPath = Path.GetFullPath(FileAccessor.GetOutputFolder + @"Generated Documents" + @"\" + templatePath);
                            if (!generatedDocumentPath.StartsWith(generatedDocumentsFolder, StringComparison.OrdinalIgnoreCase))
                            {
                                throw ExceptionHandler.CreateUserException(ErrorCode.InvalidInputParameter);
                            }
                            docPath = new Uri(generatedDocumentPath);
                        }
                        else
                        {
                            docPath = new Uri(templatePath);
                        }
                        using (MemoryStream memoryStream = msWordDoc.GetMemoryStream(docPath))
                        {
                            var docContents = memoryStream.ToArray();
                            var docContent = msWordDoc.CreateDocument(docContents, docFields);
                            output = msWordDoc.ConvertDocxToHTML(templatePath, docContent);
                            createDocumentOut.Document = docContent;
                            createDocumentOut.HtmlOutput = output;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return createDocumentOut;
        }

        private void SaveDocument(string sessionId, CreateDocumentInfo createDocumentInfo, CreateDocumentResult createDocumentResult)
        {
            const string mimeType = "application/vnd.openxmlformats-officedocument.wordprocessingml.document";
            createDocumentResult.DocumentId = createDocumentInfo.DocumentId;
            // Capture the document in the flexstore
            var inputFieldCol = new RuntimeFieldCollection();
            var outputFieldCol = new RuntimeFieldCollection();
            var captureDocProcessor = new CaptureDocumentProcessor();
            var captureObject = new CaptureObject
            {
                FolderId = createDocumentInfo.FolderId
            };
            var createDocumentCaptureObject = captureDocProcessor.CreateDocumentUsingStream(sessionId, (ReportingData)null, captureObject, inputFieldCol, outputFieldCol, createDocumentResult.Document, 0, createDocumentInfo.DocumentTypeId, mimeType, createDocumentInfo.FolderTypeId, Galtarix.CEBPM.ThinClient.DocumentServices.ActivityType.FormOutput);

            createDocumentResult.DocumentId = createDocumentCaptureObject.DocumentId;
        }
        private PackageInformation GetLegacyPackageInforamation(byte[] packageData)
        {
            var packageInformation = new PackageInformation();

            using (Stream packageStream = new MemoryStream(packageData))
            {
                GetLegacyFormAndProcessInformationFromPackage(packageStream, packageInformation);
            }

            using (Stream packageStream = new MemoryStream(packageData))
            {
                packageInformation.ExportedLocalisationStringsCollection = GetLegacyLocalisationStringsInformationFromPackage(packageStream);
            }

            return packageInformation;
        }

        /// <summary>
        /// Processes packagedata based on packageImportOptions.
        /// </summary>
        /// <param name="sessionId">binarystring:type:session: </param>
        /// <param name="packageData">Actual package data.</param>
        /// <param name="packageImportOptions">Options relating to import.</param>
        /// <param name="packageImportType">Import Type.</param>
        /// <returns>Result of the processing.</returns>
        private ImportPackageResult InternalImportPackage(
            string sessionId, byte[] packageData, PackageImportOptions packageImportOptions,
            PackageImportType packageImportType = PackageImportType.Normal)
        {
            ArgumentValidator.ValidateForNotNull("packageData", packageData);
            ArgumentValidator.ValidateForNotNull("packageImportOptions", packageImportOptions);

            var packageImportResult = new ImportPackageResult();

            using (Stream packageStream = new MemoryStream(packageData))
            {
                packageImportResult = InternalImportPackage2(sessionId, packageStream, packageImportOptions, packageImportType);
            }

            return packageImportResult;
        }

        /// <summary>
        /// Gets the warning text for business rule validation failures when selecting business rule
        /// </summary>
        /// <param name="businessRulesWarningList">List of business rules that are not valid</param>
        /// <returns>Warning text for business rule validation</returns>
        private string GetRuleWarningText(StringCollection businessRulesWarningList)
        {
            string businessRules = string.Empty;
            string businessRuleText = string.Empty;

            for (int index = 0; index < businessRulesWarningList.Count; index++)
            {
                businessRules += businessRulesWarningList[index];
                if (index != businessRulesWarningList.Count - 1)
                {
                    businessRules += ", ";
                }
            }

            if (businessRulesWarningList.Count > 0)
            {
                businessRuleText = string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.BusinessRuleValidationFailure), businessRules);
            }

            return businessRuleText;
        }

        private ProductVersionDetails GetProductVersionDetails()
        {
            var productVersionDetails = new ProductVersionDetails();

            var serverReader = new ServerReader();
            var localAssemblyName = Assembly.GetExecutingAssembly().Location;
            var fileVersionInfo = FileVersionInfo.GetVersionInfo(localAssemblyName);

            productVersionDetails.ProductVersion = fileVersionInfo.ProductVersion;
            productVersionDetails.DatabaseVersion = serverReader.GetProductDatabaseVersion();

            var productVersionHash = fileVersionInfo.ProductVersion.GetHashCode();
            var hexProductVersionHash = productVersionHash.ToString("X", CultureInfo.InvariantCulture);
            productVersionDetails.ProductVersionHash = hexProductVersionHash;

            return productVersionDetails;
        }

        private AuthenticationProviderCollection GetAuthenticationProviders()
        {
            AuthenticationProviderCollection authenticationProviderCollection = new AuthenticationProviderCollection();

            try
            {
                authenticationProviderCollection = new SecurityReader().GetAuthenticationProviders(null);
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return authenticationProviderCollection;
        }

        private bool GetIsSourceControlConfigured()
        {
            bool isSourceControlEnabled = false;

            try
            {
                IntegrationAddInIdentity addInIdentity = new IntegrationAddInIdentity();
                addInIdentity.Id = "CF209CF8EFCB458491D3535AB640CE30";

                IntegrationSiteCollection integrationSites = new IntegrationReader().GetIntegrationSites(addInIdentity, string.Empty);

                if (integrationSites != null && integrationSites.Count > 0)
                {
                    isSourceControlEnabled = true;
                }
            }
            catch (Exception ex)
            {
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return isSourceControlEnabled;
        }
        private string GetBaseImagesFolderpath()
        {
            if (!GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl.Contains("://"))
            {
                var flexWebPath = FileAccessor.GetWebFolder;

                if (flexWebPath.Contains("DalsaTix.StreamingService"))
                {
                    flexWebPath = flexWebPath + @"..\..\DalsaTix.Web\";
                }
                else
                {
                    flexWebPath = FileAccessor.GetWebFolder + @"DalsaTix.Web\";
                }
                var imgFilePath = flexWebPath + "Forms";

                var baseImageUrl = GlobalSettings.ServerSettings.ServerEntity.BaseImageUrl;

                if (!baseImageUrl.StartsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    baseImageUrl = "/" + baseImageUrl;
                }

                if (!baseImageUrl.EndsWith("/", StringComparison.OrdinalIgnoreCase))
                {
                    baseImageUrl = baseImageUrl + "/";
                }

                imgFilePath += baseImageUrl;
                if (!Directory.Exists(imgFilePath))
                {
                    Directory.CreateDirectory(imgFilePath);
                }
                return imgFilePath;
            }
            return null;
        }

        /// <summary>
        /// Add Background task to delete Jobs that have  been set for deletion on/before the passed in date
        /// Store the maximum number of jobs to be deleted in the background task.
        /// </summary>
        private void DeleteJobs(DateTime currentDateTime, RetentionPolicyWorkerTaskDataCollection retentionPolicyWorkerData)
        {
            JobIdentityAndTypeCollection jobsForDeletion = new JobReader().GetJobsToDelete(currentDateTime, retentionPolicyWorkerData);

            if (jobsForDeletion != null && jobsForDeletion.Count > 0)
            {
                foreach (var jobToBeDeleted in jobsForDeletion)
                {
                    if (jobToBeDeleted.JobIdentity != null)
                    {
                        AddDeleteItemWorkerTask(jobToBeDeleted.JobIdentity.Id, DeleteItemType.Job, (short)(int)jobToBeDeleted.JobType, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to delete Business Rules  based on the Retention Settings.
        /// Store the number of Business Rules to be deleted in the background task.
        /// </summary>
        private void DeleteBusinessRules(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllBusinessRuleVersions)
            {
                BusinessRuleIdentityCollection brToBeDeleted = new ServerReader().GetBusinessRulesToDelete(retentionSettings.NumberOfBusinessRuleVersions);

                if (brToBeDeleted != null && brToBeDeleted.Count > 0)
                {
                    foreach (var businessRuleId in brToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(businessRuleId.Id, DeleteItemType.BusinessRule, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to delete Business Processes  based on the Retention Settings.
        /// Store the number of BPs to be deleted in the background task.
        /// </summary>
        private void DeleteBusinessProcesses(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllBusinessProcessVersions)
            {
                ProcessIdentityCollection bpToBeDeleted = new ProcessReader().GetBusinessProcessesToDelete(retentionSettings.NumberOfBusinessProcessVersions);

                if (bpToBeDeleted != null && bpToBeDeleted.Count > 0)
                {
                    foreach (var businessProcessId in bpToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(businessProcessId.Id, DeleteItemType.BusinessProcess, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to delete Resources  based on the Retention Settings.
        /// Store the number of Resources to be deleted in the background task.
        /// </summary>
        private void DeleteResources(DateTime currentDateTime, RetentionPolicyServerSettings retentionSettings)
        {
            ResourceReader resourceReader = new ResourceReader();
            //Delete Internal User
            ResourceIdentityCollection resourcesForDeletion = null;

            if (!retentionSettings.KeepInternalUsersForever)
            {
                resourcesForDeletion = resourceReader.GetResourcesToDelete(ResourceType.InternalUser, currentDateTime);
                if (resourcesForDeletion != null && resourcesForDeletion.Count > 0)
                {
                    foreach (var resourceId in resourcesForDeletion)
                    {
                        AddDeleteItemWorkerTask(resourceId.Id, DeleteItemType.InternalUser, -1, null, null, null);
                    }
                }
            }
            //Delete External User
            if (!retentionSettings.KeepExternalUsersForever)
            {
                resourcesForDeletion = resourceReader.GetResourcesToDelete(ResourceType.ExternalUser, currentDateTime);
                if (resourcesForDeletion != null && resourcesForDeletion.Count > 0)
                {
                    foreach (var resourceId in resourcesForDeletion)
                    {
                        AddDeleteItemWorkerTask(resourceId.Id, DeleteItemType.ExternalUser, -1, null, null, null);
                    }
                }

            }
        }

        /// <summary>
        /// Add Background task to delete Forms  based on the Retention Settings.
        /// Store the number of Forms to be deleted in the background task.
        /// </summary>
        private void DeleteForms(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllFormVersions)
            {
                FormIdentityCollection formsForDeletion = new FormReader().GetFormsToDelete(retentionSettings.NumberOfFormVersions);

                if (formsForDeletion != null && formsForDeletion.Count > 0)
                {
                    foreach (var formVersionId in formsForDeletion)
                    {
                        AddDeleteItemWorkerTask(formVersionId.Id, DeleteItemType.Form,-1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Deletes AuditLogs based on the Retention Settings.
        /// </summary>
        private void DeleteAuditLogEntries(DateTime currentDateTime, RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAuditLogForever)
            {
                AuditWriter writer = new AuditWriter();
                writer.DeleteAuditLogEntries(currentDateTime, retentionSettings.AuditLogRetentionPeriod);
            }
        }

        /// <summary>
        /// Deletes WorkerTask History based on the retention settings.
        /// </summary>
        private void DeleteWorkerTaskHistory()
        {
            WorkerTaskHistorySettingsCollection workerTaskRetention = GlobalSettings.WorkerTaskHistoryRetention;
            if (workerTaskRetention != null && workerTaskRetention.Count > 0)
            {
                new ManagementWriter().DeleteWorkerTaskHistory(workerTaskRetention);
            }
        }

        /// <summary>
        /// Updates the inactive machine's status based on the server retention policy.
        /// </summary>
        private void UpdateInactiveMachinesBasedOnRetentionInterval(DateTime currentDateTime, Int16 inactiveMachineRetentionInterval)
        {
            var serverWriter = new ServerWriter();
            serverWriter.UpdateInactiveMachinesBasedOnRetentionInterval(currentDateTime, inactiveMachineRetentionInterval);
        }

        /// <summary>
        /// Deletes packs based on the Retention Settings.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "Catching the exception to log it to the DB")]
        private void DeletePacks(DateTime currentDateTime, RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepCCMPacksForever)
            {
                AssetWriter assetWriter = new AssetWriter();
                try
                {
                    assetWriter.DeleteAssets(currentDateTime, retentionSettings.CCMPacksRetentionPeriod, AssetType.Package);
                }
                catch (Exception e)
                {
                    new RetentionPolicyFailureWriter().AddPackFailure(e.Message);
                }

            }
        }

        /// <summary>
        /// Add Background task to Delete Classification groups based on retention policy. 
        /// Store the number of Classification groups to be deleted in the background task.
        /// </summary>
        private void DeleteClassificationGroup(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllClassificationGroupVersions)
            {
                ClassificationGroupIdentityCollection classificationGroupToBeDeleted = new CaptureConfigurationReader().GetClassificationGroupsToDelete(retentionSettings.NumberOfClassificationGroupVersions);
                if (classificationGroupToBeDeleted != null && classificationGroupToBeDeleted.Count > 0)
                {
                    foreach (var classificationGroupId in classificationGroupToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(classificationGroupId.Id, DeleteItemType.ClassificationGroup, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to Delete Extraction groups based on retention policy. 
        /// Store the number of Extraction Groups to be deleted in the background task.
        /// </summary>
        private void DeleteExtractionGroup(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllExtractionGroupVersions)
            {
                DocumentGroupIdentityCollection extractGroupToBeDeleted = new CaptureConfigurationReader().GetDocumentGroupsToDelete(retentionSettings.NumberOfExtractionGroupVersions);

                if (extractGroupToBeDeleted != null && extractGroupToBeDeleted.Count > 0)
                {
                    foreach (var documentGroupId in extractGroupToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(documentGroupId.Id, DeleteItemType.ExtractionGroup, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to Delete Folder Types based on retention policy. 
        /// Store the number of Folder Types to be deleted in the background task.
        /// </summary>
        private void DeleteFolderType(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllFolderTypeVersions)
            {
                FolderTypeIdentityCollection folderTypeToBeDeleted = new CaptureConfigurationReader().GetFolderTypesToDelete(retentionSettings.NumberOfFolderTypeVersions);

                if (folderTypeToBeDeleted != null && folderTypeToBeDeleted.Count > 0)
                {
                    foreach (var folderTypeId in folderTypeToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(folderTypeId.Id, DeleteItemType.FolderType, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to Delete Document Types based on retention policy. 
        /// Store the number of Document Types to be deleted in the background task.
        /// </summary>
        private void DeleteDocumentVariants(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllActivityVariantVersions)
            {
                VariantIdentityCollection documentTypesToBeDeleted = DocumentTypeVariantReader.GetDocumentVariantsToDelete(retentionSettings.NumberOfActivityVariantVersions);
                if (documentTypesToBeDeleted != null && documentTypesToBeDeleted.Count > 0)
                {
                    foreach (var documentTypeId in documentTypesToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(documentTypeId.Id, DeleteItemType.DocumentTypes, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to Delete Data Models based on retention policy. 
        /// Store the number of Data Models to be deleted in the background task.
        /// </summary>
        private void DeleteDataModels(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllDataModelVersions)
            {
                DataModelIdentityCollection dataModelsToBeDeleted = new DataModelReader().GetDataModelsToDelete(retentionSettings.NumberOfDataModelVersions);
                if (dataModelsToBeDeleted != null && dataModelsToBeDeleted.Count > 0)
                {
                    foreach (var dataModelId in dataModelsToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(dataModelId.Id, DeleteItemType.DataModel, -1, null, null, null);
                    }
                }
            }
        }
        /// <summary>
        /// Add Background task to Delete Packages based on retention policy. 
        /// Store the number of Packages to be deleted in the background task.
        /// </summary>
        private void DeletePackages(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllPackageVersions)
            {
                SpaPackageIdentityCollection packagesToBeDeleted = new SpaPackageReader().GetPackagesToDelete(retentionSettings.NumberOfPackageVersions);

                if (packagesToBeDeleted != null && packagesToBeDeleted.Count > 0)
                {
                    foreach (var spaPackageId in packagesToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(spaPackageId.Id, DeleteItemType.Package, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to Delete TestSuites based on retention policy. 
        /// Store the number of TestSuites to be deleted in the background task.
        /// </summary>
        private void DeleteTestSuites(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllTestSuiteVersions)
            {
                TestSuiteIdentityCollection testSuiteToBeDeleted = new ProcessTestReader().GetTestSuitesToDelete(retentionSettings.NumberOfTestSuiteVersions);

                if (testSuiteToBeDeleted != null && testSuiteToBeDeleted.Count > 0)
                {
                    foreach (var testSuiteId in testSuiteToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(testSuiteId.Id, DeleteItemType.TestSuite, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Add Background task to Delete QuickApps based on retention policy. 
        /// Store the number of QuickApps to be deleted in the background task.
        /// </summary>
        private void DeleteQuickApps(RetentionPolicyServerSettings retentionSettings)
        {
            if (!retentionSettings.KeepAllQuickAppVersions)
            {
                QuickAppIdentityCollection quickAppToBeDeleted = new QuickAppReader().GetQuickAppsToDelete(retentionSettings.NumberOfQuickAppVersions);

                if (quickAppToBeDeleted != null && quickAppToBeDeleted.Count > 0)
                {
                    foreach (var quickAppId in quickAppToBeDeleted)
                    {
                        AddDeleteItemWorkerTask(quickAppId.Id, DeleteItemType.QuickApp, -1, null, null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Get Document Retention Query Data
        /// </summary>        
        private RetentionQueryData GetRetentionQueryData(RetentionPolicyServerSettings retentionSettings, DateTime currentDateTime)
        {
            DateTime? documentRetentionDate = null;

            //Get the document retention date

            if (!retentionSettings.KeepDocumentsForever)
            {
                documentRetentionDate = RetentionPolicyHelper.GetRetentionDate(currentDateTime, retentionSettings.DocumentsRetentionPeriod);
            }

            // Create the retention query data
            RetentionQueryData retentionQueryData = new RetentionQueryData() { UnchangedSince = documentRetentionDate };

            // Get document type data
            AddChildDocumentTypesToRetentionPolicies(retentionSettings);

            foreach (DocumentTypeRetentionPolicy documentTypeRetentionPolicy in retentionSettings.DocumentTypeRetentionPolicies)
            {
                string documentTypeID = documentTypeRetentionPolicy.DocumentTypeId;
                DocumentRetentionMode documentRetentionMode = (DocumentRetentionMode)documentTypeRetentionPolicy.RetentionMode;

                DateTime? documentTypeRetentionDate = null;

                if (!documentTypeRetentionPolicy.KeepDocumentsForever)
                {
                    documentTypeRetentionDate = RetentionPolicyHelper.GetRetentionDate(currentDateTime, documentTypeRetentionPolicy.RetentionDuration);
                }

                retentionQueryData.AddDocumentTypeData(new DocumentTypeRetentionQueryData(documentTypeID, documentRetentionMode, documentTypeRetentionDate));
            }

            return retentionQueryData;
        }
    }
}
