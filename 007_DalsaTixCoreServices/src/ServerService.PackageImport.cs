/*
 * Imports server packages, reads their contents, and writes selected server items into export
 * packages, and it also derives a telemetry key from license details. On import, the package
 * stream is parsed into a PackageInformation object, and each kind of content is passed in turn to
 * the form, process, business event and server importers, whose error collections are gathered
 * into one result. The same packageData stream is read repeatedly by separate helpers, so it has
 * to support being read more than once. On export, each Get…PackageData method receives the
 * package stream, adds its own items when the options select any, and returns the stream, so
 * callers can chain them.
 */
namespace DalsaTix.Core.Services
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using Agility.Common.Validation;
    using DalsaTix.Common;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Logging;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.BusinessEvents;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Licensing;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.Processes.Test;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.Skins;
    using DalsaTix.Core.Model.WorkAllocation;
    using DalsaTix.Core.Reporting;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Core.Users;
    using Agility.Sdk.Model;
    using Galtarix.Reporting.Integration;
    using DalsaTix.Core.Model.Interfaces.Services;

    #endregion

    /// <summary>
    /// Implements the Server WCF methods
    /// </summary>
    public partial class ServerService : DefaultServiceBehavior, IServerService
    {
        #region Private Methods

        /// <summary>
        /// Derives a telemetry key only when license settings exist and both the serial number and
        /// the product code are non-empty. Otherwise it returns without touching the stored key.
        /// </summary>
        private void CheckLicenseDetailsAndUpdateTelemetryKey(ProductLicenseSettings productLicenses)
        {
            // A null settings object and a blank field are treated the same, so a partially filled
            // license never produces a key.
            if (productLicenses == null ||
                string.IsNullOrEmpty(productLicenses.SerialNumber) ||
                string.IsNullOrEmpty(productLicenses.ProductCode))
            {
                return;
            }
            this.GenerateTelemetryKey(productLicenses.SerialNumber, productLicenses.ProductCode);
        }

        /// <summary>
        /// Hashes the license details and stores the result through ServerWriter.
        /// </summary>
        private void GenerateTelemetryKey(string serialNumber, string productCode)
        {
            // Failures are logged and passed to ExceptionHandler.ProcessExceptionAsFault with its
            // second argument set to true, rather than being allowed to escape as a raw exception.
            try
            {
                string hashedKey = GenerateTelemetryKeyHash(serialNumber, productCode);
                ServerWriter serverWriter = new ServerWriter();

                // The hash from GenerateTelemetryKeyHash is written even if it came back as the
                // initial value after a caught failure.
                serverWriter.UpdateTelemetryAPIKey(hashedKey);
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error generating Telemetry API Key : " + ex.ToString(), LogCategory.Error);
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "DalsaTix.Common.Logging.Logger.LogMessage(System.String,DalsaTix.Common.Logging.LogCategory)", Justification = "OK")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification = "OK")]
        private string GenerateTelemetryKeyHash(string serialNumber, string productCode)
        {
            // Starts as string.Empty, which is the value returned if generation throws and the
            // exception handler then returns control.
            string hashedKey = string.Empty;

            try
            {
                ApiKeyGenerator apiKeyGenerator = new ApiKeyGenerator();
                hashedKey = apiKeyGenerator.GenerateApiKey(String.Concat(serialNumber, productCode));
            }
            catch (Exception ex)
            {
                Logger.LogMessage("Error generating Telemetry API Key Hash : " + ex.ToString(), LogCategory.Error);
                ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
            return hashedKey;
        }
        
        #endregion

        /// <summary>
        /// Works out what an incoming package would import, without importing it, and checks that
        /// the package matches the requested import type. Only streamed packages with no
        /// PackageInfo.xml entry are parsed further. In every other case, Form and
        /// LegacyAssetsPackage requests are rejected, and the remaining types get an empty
        /// ImportPackageInfo.
        /// </summary>
        internal ImportPackageInfo InternalGetImportPackageData(string sessionId, Stream packageData, PackageImportType packageImportType, bool isStreaming)
        {
            ImportPackageInfo importPackageInfo = new ImportPackageInfo();
            // LegacyAssetsFolder is the only type that reads the package as an uploaded assets
            // folder. Every other type, including LegacyAssetsPackage, reads it as a normal
            // package.
            bool isUploadAssetsFolder = packageImportType == PackageImportType.LegacyAssetsFolder;
            // An empty collection means PackageInfo.xml was not found in the stream. That result
            // decides which of the two switch blocks below runs.
            var stringCollection = new PackageHelper().ExtractFileToStringCollection(packageData, "PackageInfo.xml");
            if (stringCollection.Count == 0 && isStreaming)
            {
                // The same stream read by the extraction above is parsed again here to get the
                // full package contents.
                PackageInformation packageInformation = GetPackageInformation3(packageData, isUploadAssetsFolder);
                switch (packageImportType)
                {
                    case PackageImportType.Form:
                        // A Form request needs exported form info that has no FormInfoXml. If
                        // FormInfoXml is present, or the form info is missing,
                        // LegacyFormPackageExpected is raised.
                        if (packageInformation.ExportedFormInfo != null && packageInformation.ExportedFormInfo.FormInfoXml == null)
                        {
                            ProcessService processService = new ProcessService();
                            importPackageInfo.ImportProcessInfo = new ImportProcessInfo();
                            // The final false argument is passed through to ProcessService
                            // unchanged. The result lists per-process data for the caller to
                            // review before importing.
                            importPackageInfo.ImportProcessInfo.ImportProcessDataCollection = processService.InternalGetImportProcessesData(sessionId, packageInformation.ExportedProcessCollection, false);
                            // The parent process type is filled in only when the package holds
                            // exactly one process. With two or more processes it stays at its
                            // default value.
                            if (importPackageInfo.ImportProcessInfo.ImportProcessDataCollection.Count == 1)
                            {
                                importPackageInfo.ImportProcessInfo.ParentProcessType = (ProcessType)importPackageInfo.ImportProcessInfo.ImportProcessDataCollection[0].ParentProcessType;
                            }
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.LegacyFormPackageExpected);
                        }
                        break;
                    case PackageImportType.LegacyAssetsFolder:
                    case PackageImportType.LegacyAssetsPackage:
                        FormService formService = new FormService();
                        ImportFormInfo importFormInfo = new ImportFormInfo();
                        // Both legacy types need non-blank FormInfoXml, which is the reverse of
                        // the Form case. A package whose FormInfoXml is empty or only whitespace
                        // raises ModernFormPackageExpected.
                        if (!string.IsNullOrWhiteSpace(packageInformation.ExportedFormInfo.FormInfoXml))
                        {
                            importFormInfo.FormInfoXml = packageInformation.ExportedFormInfo.FormInfoXml;
                            importPackageInfo.ImportFormData = formService.GetImportFormData(sessionId, importFormInfo);
                        }
                        else
                        {
                            throw ExceptionHandler.CreateUserException(ErrorCode.ModernFormPackageExpected);
                        }
                        break;
                    // Other import types produce an ImportPackageInfo with nothing filled in.
                    default:
                        break;
                }
            }
            else
            {
                // Reached when PackageInfo.xml exists or the call is not streaming. For example, a
                // streamed package containing PackageInfo.xml with type Form throws
                // LegacyFormPackageExpected, while the same package with type LegacyAssetsFolder
                // returns empty info.
                switch (packageImportType)
                {
                    case PackageImportType.Form:
                        throw ExceptionHandler.CreateUserException(ErrorCode.LegacyFormPackageExpected);
                    case PackageImportType.LegacyAssetsPackage:
                        throw ExceptionHandler.CreateUserException(ErrorCode.ModernFormPackageExpected);
                    default:
                        break;
                }
            }
         
            return importPackageInfo;
        }

        /// <summary>
        /// Imports every kind of content found in a package and collects each importer's errors and
        /// warnings into one ImportPackageResult. Designer permission is checked first, and Admin
        /// permission is checked again before any processes are imported. Legacy asset folders
        /// import only forms, plus processes when business rules are requested. Other packages
        /// import forms, queries, processes, business events, work allocation rules, localisation
        /// strings and page renditions, each only when present.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        internal ImportPackageResult InternalImportPackage2(string sessionId, Stream packageData, PackageImportOptions packageImportOptions, PackageImportType packageImportType = PackageImportType.Unknown)
        {
            // Both arguments are required. The options are read on both branches below.
            ArgumentValidator.ValidateForNotNull("packageData", packageData);
            ArgumentValidator.ValidateForNotNull("packageImportOptions", packageImportOptions);

            // First validate the session for designer permission.
            ResourceIdentity resourceIdentity = SessionValidator.Validate(ref sessionId, false, AclType.Server, PermissionType.Designer);

            // Starts empty. Each importer below fills only its own collection, so content kinds
            // missing from the package leave their collection at its default.
            var importPackageResult = new Model.Package.ImportPackageResult();
            var packageInformation = new PackageInformation();
            
            bool isUploadAssetsFolder = packageImportType == PackageImportType.LegacyAssetsFolder;
            // Replaces the empty PackageInformation created on the line above. If this returns
            // null, nothing is imported and the empty result is returned.
            packageInformation = GetPackageInformation3(packageData, isUploadAssetsFolder);
            
            // Stays as an empty collection unless processes are imported. The rules-missing-cases
            // scan at the end searches this collection, so without processes it finds no matches.
            ProcessImportErrorCollection importProcessErrors = new ProcessImportErrorCollection();
            if (packageInformation != null)
            {
                // is legacy form
                if(isUploadAssetsFolder)
                {
                    // Legacy imports need FormImportOptions. The modern branch reads it too but
                    // does not validate it first.
                    ArgumentValidator.ValidateForNotNull("FormImportOptions", packageImportOptions.FormImportOptions);

                    FormService formService = new FormService();
                    
                    importPackageResult.FormImportErrors = formService.ImportLegacyPackage(
                                                           sessionId,
                                                           packageInformation,
                                                           packageImportOptions.FormImportOptions);

                    // Processes in a legacy package are imported only as part of business rule
                    // import, and only if the package has at least one process.
                    if (packageImportOptions.FormImportOptions.ImportBusinessRules && packageInformation.ExportedProcessCollection != null && packageInformation.ExportedProcessCollection.Count > 0)
                    {
                        // First validate the session
                        SessionValidator.Validate(ref sessionId, false, AclType.Core, PermissionType.Admin);
                        ProcessService processService = new ProcessService();
                        ExportedProcessData exportedProcessData = new ExportedProcessData();
                        exportedProcessData.ExportedProcessCollection = packageInformation.ExportedProcessCollection;

                        ProcessImportOptions processImportOptions = packageImportOptions.ProcessImportOptions;
                        // The form's business rules are passed with the process options so that
                        // the rule processes can be linked to them.
                        processImportOptions.FormBusinessRules = packageInformation.ExportedFormInfo.BusinessRuleCollection;
                        importPackageResult.ProcessImportErrors = processService.InternalImportProcesses(sessionId, exportedProcessData, processImportOptions, false);
                        importProcessErrors = importPackageResult.ProcessImportErrors;
                    }
                }
                else
                {
                    // Form import on the modern branch runs only when at least one exported form
                    // is present.
                    if (packageInformation.ExportedFormInfo != null && packageInformation.ExportedFormInfo.ExportedForms != null &&
                        packageInformation.ExportedFormInfo.ExportedForms.Count > 0)
                    {
                        AssetCollection assetCollection = new AssetCollection();
                        // ImportAssetsFromStream returns assets from the Images entries. These are
                        // reported below as images used by forms that were not imported from the
                        // image library.
                        assetCollection.AddRange(ImportAssetsFromStream(packageData, "Images", "Images.xml", "ImagesInfo.xml"));
                        // Imports queries from the Query folder of the package, using the identity
                        // returned by session validation.
                        ImportQueriesFromStream(packageData, resourceIdentity, "Query");
                        FormService formService = new FormService();
                        importPackageResult.FormImportErrors =
                            formService.ImportForms(sessionId, packageInformation.ExportedFormInfo, packageImportOptions.FormImportOptions);                       

                        if (packageImportOptions.FormImportOptions.ImportRoleMembers)
                        {
                            // Role members are read back from the package stream against the
                            // identity returned by session validation.
                            new FormImporterExporter(resourceIdentity).ImportResourcesFromPackageStream(packageData, packageInformation.ExportedFormInfo);
                        }

                        // All unimported image names go into a single warning entry of type
                        // EmbeddedFormImagesNotImported, which is appended to the form errors. It
                        // is not attached to any particular form.
                        if (assetCollection.Count > 0)
                        {
                            // found images used in forms but not imported from image library. report as warning.
                            StringCollection warnings = new StringCollection();
                            foreach (Asset asset in assetCollection)
                            {
                                warnings.Add(asset.Identity.Name);
                            }
                            var formImportError = new FormImportError();
                            var formWarnings = new FormsImportWarningsInfo();
                            formWarnings.Warnings = warnings;
                            formWarnings.ImportWarningType = FormsImportWarningType.EmbeddedFormImagesNotImported;
                            formImportError.Warnings.Add(formWarnings);
                            importPackageResult.FormImportErrors.Add(formImportError);
                        }
                    }
                    // Process import runs on its own and does not depend on whether forms were
                    // imported.
                    if (packageInformation.ExportedProcessCollection != null && packageInformation.ExportedProcessCollection.Count > 0)
                    {
                        // First validate the session
                        SessionValidator.Validate(ref sessionId, false, AclType.Core, PermissionType.Admin);
                        ProcessService processService = new ProcessService();
                        ExportedProcessData exportedProcessData = new ExportedProcessData();
                        exportedProcessData.ExportedProcessCollection = packageInformation.ExportedProcessCollection;
                        // Unlike the legacy branch, capture projects are sent along with the
                        // processes.
                        exportedProcessData.CaptureProjectDataCollection = packageInformation.ExportedCaptureProjects;

                        ProcessImportOptions processImportOptions = packageImportOptions.ProcessImportOptions;
                        // When form business rules are not being imported, the process importer is
                        // told to ignore them for forms. The rule collection is still passed on
                        // the next line.
                        processImportOptions.IgnoreBusinessRulesForForms = !packageImportOptions.FormImportOptions.ImportBusinessRules;                        
                        processImportOptions.FormBusinessRules = packageInformation.ExportedFormInfo.BusinessRuleCollection;
                        importPackageResult.ProcessImportErrors = processService.InternalImportProcesses(sessionId, exportedProcessData, processImportOptions, false);
                        importProcessErrors = importPackageResult.ProcessImportErrors;

                        AssetCollection assetCollection = new AssetCollection();
                        // Images and document templates are both read after the processes. Any
                        // names returned are reported together as one
                        // ImagesReferencedByPackageAreNotImported warning, which is appended to
                        // the process errors.
                        assetCollection.AddRange(ImportAssetsFromStream(packageData, "Images", "Images.xml", "ImagesInfo.xml"));
                        assetCollection.AddRange(ImportAssetsFromStream(packageData, "DocumentTemplates", "DocumentTemplates.xml", "DocumentTemplatesInfo.xml"));

                        if (assetCollection.Count > 0)
                        {
                            // found assets referenced by the package but not imported. report as warning.
                            StringCollection warnings = new StringCollection();
                            foreach (Asset asset in assetCollection)
                            {
                                warnings.Add(asset.Identity.Name);
                            }
                            var processImportError = new ProcessImportError();
                            var processWarnings = new ImportWarningsInfo();
                            processWarnings.Warnings = warnings;
                            processWarnings.ImportWarningType = ImportWarningType.ImagesReferencedByPackageAreNotImported;
                            processImportError.Warnings.Add(processWarnings);
                            importPackageResult.ProcessImportErrors.Add(processImportError);
                        }
                    }
                    // If any one of alerts, events or targets is present, all three importers are
                    // called, and each may receive an empty collection.
                    if (packageInformation.AlertCollection.Count > 0 || packageInformation.EventCollection.Count > 0 || packageInformation.TargetCollection.Count > 0)
                    {
                        BusinessEventService businessEventService = new BusinessEventService();                        
                        // The process collection is passed with the alerts so that alerts can be
                        // resolved against the package's processes. Only the alert errors are kept
                        // from the result.
                        ImportAlertsResult importAlertsResult = businessEventService.ImportBusinessAlerts(sessionId, packageInformation.AlertCollection, packageInformation.ExportedProcessCollection, false, false);
                        importPackageResult.BusinessAlertImportErrors = importAlertsResult.AlertImportErrors;
                        importPackageResult.ProcessImportErrors = importPackageResult.ProcessImportErrors;
                        importPackageResult.BusinessEventImportErrors = businessEventService.ImportBusinessEvents(sessionId, packageInformation.EventCollection, false);
                        importPackageResult.BusinessTargetImportErrors = businessEventService.ImportBusinessTargets(sessionId, packageInformation.TargetCollection, false);
                    }

                    // The remaining content kinds are each imported only when their collection is
                    // non-empty. Their results go into separate properties of the result.
                    if (packageInformation.ExportedWorkAllocationRuleCollection.Count > 0)
                    {
                        importPackageResult.WorkAllocationRuleImportErrors = this.ImportWorkAllocationRules(sessionId, packageInformation.ExportedWorkAllocationRuleCollection, false);
                    }

                    if (packageInformation.ExportedLocalisationStringsCollection.Count > 0)
                    {
                        importPackageResult.LocalisationStringsImportErrors = this.ImportLocalisationStrings(sessionId, packageInformation.ExportedLocalisationStringsCollection, false);
                    }

                    if (packageInformation.ExportedPageRenditionCollection.Count > 0)
                    {
                        // Page renditions are imported using the process import options and
                        // produce warnings rather than errors.
                        importPackageResult.PageRenditionsImportWarnings = this.ImportPageRenditions(
                            sessionId,
                            packageInformation.ExportedPageRenditionCollection,
                            packageImportOptions.ProcessImportOptions);
                    }
                }

                // Get Rules with missing cases and report as warning
                StringCollection rulesMissingCases = new StringCollection();
                // For each business rule in the form info, this looks for a Rule or RuleCalendar
                // process error with the same process id. If that error includes
                // ProcessImportFailedMissingFormRuleAndMissingPortSheetCaseRule, the process name
                // is recorded. For example, two matching rules named R1 and R2 give a list of two
                // names.
                foreach (BusinessRule businessRule in packageInformation.ExportedFormInfo.BusinessRuleCollection)
                {
                    ProcessImportError processImportError = importProcessErrors.FirstOrDefault(map => (map.ProcessType == (int)ProcessType.Rule || map.ProcessType == (int)ProcessType.RuleCalendar) && map.Process.Id == businessRule.ProcessIdentity.Id);
                    if (processImportError != null)
                    {
                        ImportErrorsInfo importErrorsInfo = processImportError.Errors.FirstOrDefault(error => error.ErrorCode == (int)ErrorCode.ProcessImportFailedMissingFormRuleAndMissingPortSheetCaseRule);
                        if (importErrorsInfo != null)
                        {
                            rulesMissingCases.Add(processImportError.Process.Name);
                        }
                    }
                }
                // All recorded names become one FormRulesMissingCases warning. GetRuleWarningText
                // formats them into a single string, which is appended to the form errors.
                if (rulesMissingCases.Count > 0)
                {
                    var formImportError = new FormImportError();
                    var formWarnings = new FormsImportWarningsInfo();
                    formWarnings.ImportWarningType = FormsImportWarningType.FormRulesMissingCases;
                    string rulesList = GetRuleWarningText(rulesMissingCases);
                    formWarnings.Warnings.Add(rulesList);
                    formImportError.Warnings.Add(formWarnings);
                    importPackageResult.FormImportErrors.Add(formImportError);
                }
            }
            
            return importPackageResult;
        }

        /// <summary>
        /// Builds a PackageInformation by reading the same stream once for each content kind, with
        /// each reader pulling out its own section. The stream therefore has to be readable again
        /// after every call. Form info is read with an empty string and false as its extra
        /// arguments.
        /// </summary>
        internal PackageInformation GetPackageInformationFromStream(Stream packageData)
        {
            return new PackageInformation
            {
                ExportedProcessCollection = GetProcessInformationFromPackage(packageData),
                ExportedCaptureProjects = GetCaptureProjectsFromPackage(packageData),
                DashboardCollection = GetDashboardInformationFromPackage(packageData),
                AlertCollection = GetAlertInformationFromPackage(packageData),
                EventCollection = GetEventInformationFromPackage(packageData),
                TargetCollection = GetTargetInformationFromPackage(packageData),
                ExportedFormInfo = GetFormInformationFromPackage(packageData,string.Empty, false),
                ExportedSkinsCollection = GetSkinInformationFromPackage(packageData),
                ExportedWorkAllocationRuleCollection = GeWorkAllocationRulesFromPackage(packageData),
                ExportedLocalisationStringsCollection = GetLocalisationStringsInformationFromPackage(packageData),
                ExportedPageRenditionCollection = GetPageRenditionsFromPackage(packageData),
                ExportedTestSuiteCollection = GetTestSuitesFromPackage(packageData),
                ExportedTextCodeCollection = GetTextCodesFromPackage(packageData),
                ExportedReportingTagCollection = GetReportingTagsFromPackage(packageData)
            };
        }

        /// <summary>
        /// Adds the selected alerts to the export package and returns the resulting stream. If no
        /// alerts are selected, or no AlertExportOption is given, the input stream is returned
        /// unchanged.
        /// </summary>
        internal Stream GetAlertPackageData(
            string sessionId,
            PackageExportOptions packageExportOptions,
            Stream data)
        {
            if (packageExportOptions.Alerts != null && packageExportOptions.Alerts.Count > 0 &&
                packageExportOptions.AlertExportOption != null)
            {
                BusinessEventService businessEventService = new BusinessEventService();
                ExportedAlertCollection exportedAlertCollection =
                    businessEventService.ExportAlerts(
                        sessionId,
                        packageExportOptions.Alerts,
                        packageExportOptions.AlertExportOption);

                ServerReader serverReader = new ServerReader();
                // ServerReader may return a different stream from the one passed in. Callers have
                // to use the returned value rather than their original reference.
                data = serverReader.GetAlertPackage(exportedAlertCollection, data);
            }

            return data;
        }

        /// <summary>
        /// Adds the selected business targets to the package. It works the same way as the alert
        /// export but needs no extra option.
        /// </summary>
        internal Stream GetTargetPackageData(
            string sessionId,
            PackageExportOptions packageExportOptions,
            Stream data)
        {
            if (packageExportOptions.Targets != null && packageExportOptions.Targets.Count > 0)
            {
                BusinessEventService businessEventService = new BusinessEventService();
                ExportedTargetCollection exportedTargetCollection =
                    businessEventService.ExportTargets(
                        sessionId,
                        packageExportOptions.Targets);

                ServerReader serverReader = new ServerReader();
                data = serverReader.GetTargetPackage(exportedTargetCollection, data);
            }

            return data;
        }

        /// <summary>
        /// Adds the selected work allocation rules to the package, using the export method on a
        /// separately created ServerService instance.
        /// </summary>
        internal Stream GetWorkAllocationRulePackageData(
            string sessionId,
            PackageExportOptions packageExportOptions,
            Stream data)
        {
            if (packageExportOptions.WorkAllocationRules != null && packageExportOptions.WorkAllocationRules.Count > 0)
            {
                var service = new ServerService();
                ExportedWorkAllocationRuleCollection exportedWorkAllocationRuleCollection =
                    service.ExportWorkAllocationRules(
                        sessionId,
                        packageExportOptions.WorkAllocationRules);

                var serverReader = new ServerReader();
                data = serverReader.GetWorkAllocationRulePackage(exportedWorkAllocationRuleCollection, data);
            }

            return data;
        }

        /// <summary>
        /// Adds the selected business events to the package. If the events list is null or empty,
        /// the stream passes through unchanged.
        /// </summary>
        internal Stream GetEventPackageData(string sessionId, PackageExportOptions packageExportOptions, Stream data)
        {
            if (packageExportOptions.Events != null && packageExportOptions.Events.Count > 0)
            {
                BusinessEventService businessEventService = new BusinessEventService();
                ExportedEventCollection exportedEventCollection =
                    businessEventService.ExportEvents(
                        sessionId,
                        packageExportOptions.Events);

                ServerReader serverReader = new ServerReader();
                data = serverReader.GetEventPackage(exportedEventCollection, data);
            }

            return data;
        }

        /// <summary>
        /// Adds the selected localisation strings to the package. Items are chosen through the
        /// Localisationstrings option, and the result is the stream returned by ServerReader.
        /// </summary>
        internal Stream GetLocalisationStringsPackageData(string sessionId, PackageExportOptions packageExportOptions, Stream data)
        {
            if (packageExportOptions.Localisationstrings != null && packageExportOptions.Localisationstrings.Count > 0)
            {
                var service = new ServerService();

                ExportedLocalisationStringsCollection exportedLocalisationStringsCollection =
                    service.ExportLocalisationStrings(sessionId, packageExportOptions.Localisationstrings);

                ServerReader serverReader = new ServerReader();
                data = serverReader.GetLocalisationStringsPackage(exportedLocalisationStringsCollection, data);
            }

            return data;
        }

        /// <summary>
        /// Writes page renditions into the package stream in place and returns the same stream. It
        /// is skipped for SPA exports and when the process export option disables page renditions.
        /// It exports every rendition returned by GetPageRenditions, not a selected subset.
        /// </summary>
        internal Stream GetPageRenditionsPackageData(
            string sessionId,
            PackageExportOptions packageExportOptions,
            Stream data)
        {
            // The options are validated here because they are dereferenced right away.
            // ProcessExportOption is read without a null check.
            ArgumentValidator.ValidateForNotNull("packageExportOptions", packageExportOptions);
            if (!packageExportOptions.IsSpaExport)
            {
                if (packageExportOptions.ProcessExportOption
                    .ExportPageRenditions)
                {
                    PageRenditionCollection pageRenditionCollection =
                        this.GetPageRenditions(sessionId);

                    if (pageRenditionCollection != null &&
                            pageRenditionCollection.Count > 0)
                    {
                        var processSpaPackage = new SpaPackageExport();
                        processSpaPackage.ExportPageRenditionsPackage(
                            data,
                            pageRenditionCollection);
                    }
                }
            }

            return data;
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage(
            "Microsoft.Performance",
            "CA1811:AvoidUncalledPrivateCode",
            Justification = "ok")]
        internal Stream GetTestSuitesPackageData(
            string sessionId,
            PackageExportOptions packageExportOptions,
            Stream data)
        {
            // Fetches each selected test suite and writes the set into the package for non-SPA
            // exports. The stream is returned in every case.
            ArgumentValidator.ValidateForNotNull("packageExportOptions", packageExportOptions);
            ProcessTestService service = new ProcessTestService();
            TestSuiteCollection testSuiteCollection = new TestSuiteCollection();

            if (!packageExportOptions.IsSpaExport)
            {
                if (packageExportOptions.TestSuites != null && packageExportOptions.TestSuites.Count > 0)
                {
                    foreach (TestSuiteIdentity testSuiteIdentity in packageExportOptions.TestSuites)
                    {
                        TestSuite testSuite = service.GetTestSuite(sessionId, testSuiteIdentity);
                        // AddUnique stops repeated identities from adding the same suite twice.
                        testSuiteCollection.AddUnique(testSuite);
                    }

                    if (testSuiteCollection != null &&
                    testSuiteCollection.Count > 0)
                    {
                        var processSpaPackage = new SpaPackageExport();
                        processSpaPackage.ExportTestSuitesPackage(data, testSuiteCollection);
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Adds the named document templates to the export. In a normal export it writes their
        /// details as DocumentTemplates.xml in the DocumentTemplates folder of the stream. In an
        /// SPA export it first checks that every name resolved to an asset, then hands the assets
        /// to the SPA export helper. A null stream, a null list or an empty list leaves everything
        /// unchanged.
        /// </summary>
        internal Stream ExportDocumentTemplatesData(
            StringCollection documentTemplatesCollection,
            Stream data,
            PackageExportOptions packageExportOptions)
        {
            if (data != null && documentTemplatesCollection != null && documentTemplatesCollection.Count > 0)
            {
                // get the assets with the given names
                AssetIdentityCollection assetIdentityCollection = new AssetIdentityCollection();
                // Names that repeat are collapsed into one identity. For example, the names A, A,
                // B give two identities, A and B, both typed as document templates.
                foreach (string exportedDocumentTemplate in documentTemplatesCollection)
                {
                    if (!assetIdentityCollection.Any(a => a.Name == exportedDocumentTemplate))
                    {
                        assetIdentityCollection.Add(new AssetIdentity { Name = exportedDocumentTemplate, AssetType = AssetType.DocumentTemplate });
                    }
                }
                PackageHelper packageHelper = new PackageHelper();
                string xmlFileName = "DocumentTemplates.xml";
                string packagefolder = "DocumentTemplates";
                AssetService assetService = new AssetService();
                // The lookup may return fewer assets than were requested. Only the SPA branch
                // checks for this.
                AssetCollection assetCollection = assetService.GetAssets(assetIdentityCollection);

                // save the document templates info to a separate xml file
                if (!packageExportOptions.IsSpaExport)
                {
                    string assetInformationXml = XmlConverter.ConvertToXml(assetCollection);
                    // The XML is packaged against the current stream, and the resulting package
                    // stream is then copied back into data. The caller therefore keeps using the
                    // same stream object.
                    Stream packageStream = packageHelper.CreatePackageStreamFromString(xmlFileName, assetInformationXml, data, packagefolder);
                    packageHelper.CopyStream(packageStream, data);
                }
                else
                {
                    // Every requested name must match an asset by identity name. The first missing
                    // one raises DependencyNotFoundForExport, formatted with "Asset" and that
                    // name, and nothing is added to the helper.
                    foreach (string assetName in documentTemplatesCollection)
                    {
                        var assetItem = assetCollection.Find(x => x.Identity.Name == assetName);
                        if (assetItem == null)
                            throw ExceptionHandler.CreateUserException(string.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString(ErrorCode.DependencyNotFoundForExport), "Asset", assetName));
                    }

                    // AddUniqueRange lets several exports contribute templates to the shared SPA
                    // helper without adding duplicates.
                    packageExportOptions.SpaPackageExportHelper.DocumentTemplates.AddUniqueRange(assetCollection);
                }
            }

            return data;
        }
    }
}
