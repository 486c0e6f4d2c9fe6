/*
 * Imports a package stream into the server and gathers the outcome of every item into one
 * SpaPackageImportResult. GetSpaPackageImportResult first checks package versions and builds the
 * child package list. It then reads each artifact folder of the archive into exported item
 * collections and filters the items through the import options, CanImportItem and category checks.
 * The filtered items go to SpaPackageImport steps or to ImportExportHelper save calls. Those steps
 * share the result object, the rollback log, the child package list and one work queue definition
 * collection, so their order matters. Last, it stores the package, writes tags and imports
 * connections, sources, OAuth servers and AI providers.
 */
namespace DalsaTix.Core.Services
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.ServiceModel;
    using System.ServiceModel.Activation;
    using System.Text;

    using Agility.Common;
    using DalsaTix.Common;
    using DalsaTix.Common.Configuration;
    using DalsaTix.Common.Constants;
    using DalsaTix.Common.CustomAttributes;
    using DalsaTix.Common.ErrorHandling;
    using DalsaTix.Common.Utilities;
    using DalsaTix.Common.Xml;
    using DalsaTix.Core;
    using DalsaTix.Core.Activities;
    using DalsaTix.Core.Assets;
    using DalsaTix.Core.BusinessRules;
    using DalsaTix.Core.Categories;
    using DalsaTix.Core.ImportExport;
    using DalsaTix.Core.Model;
    using DalsaTix.Core.Model.Activities;
    using DalsaTix.Core.Model.Assets;
    using DalsaTix.Core.Model.BusinessRules;
    using DalsaTix.Core.Model.Capture;
    using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
    using DalsaTix.Core.Model.Capture.Export;
    using DalsaTix.Core.Model.Capture.Formatting;
    using DalsaTix.Core.Model.Capture.Import;
    using DalsaTix.Core.Model.Capture.PdfGeneration;
    using DalsaTix.Core.Model.Capture.Projects;
    using DalsaTix.Core.Model.Capture.Scanning;
    using DalsaTix.Core.Model.Capture.Separation;
    using DalsaTix.Core.Model.Capture.Validation;
    using DalsaTix.Core.Model.Categories;
    using DalsaTix.Core.Model.Enumerations;
    using DalsaTix.Core.Model.Forms;
    using DalsaTix.Core.Model.Interfaces.Services;
    using DalsaTix.Core.Model.Package;
    using DalsaTix.Core.Model.Processes;
    using DalsaTix.Core.Model.References.DotNet;
    using DalsaTix.Core.Model.Resources;
    using DalsaTix.Core.Model.Security;
    using DalsaTix.Core.Model.Server;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.Model.Tags;
    using DalsaTix.Core.Model.WorkQueueDefinitions;
    using DalsaTix.Core.Security;
    using DalsaTix.Core.Server;
    using DalsaTix.Core.Services;
    using DalsaTix.Core.SpaPackage;
    using DalsaTix.Core.Tags;
    using Agility.Sdk.Model.Processes;
    using Agility.Sdk.Model.Resources;
    using Agility.Sdk.Model.Security;
    using Agility.Sdk.Model.WorkQueueDefinitions;

    using Galtarix.CEBPM.ThinClient.DocumentServices;
    using Galtarix.CEBPM.ThinClient.DocumentServices.Common;

    using ResourceIdentity = DalsaTix.Core.Model.Resources.ResourceIdentity;
    using ServerServiceErrorCode = DalsaTix.Common.ErrorHandling.ErrorCode;
    using ImportErrorsInfo = DalsaTix.Core.Model.Processes.ImportErrorsInfo;
    using ImportWarningsInfo = DalsaTix.Core.Model.Processes.ImportWarningsInfo;
    using ProcessIdentity = DalsaTix.Core.Model.Processes.ProcessIdentity;
    using WorkQueueDefinitionIdentityCollection = DalsaTix.Core.Model.WorkQueueDefinitions.WorkQueueDefinitionIdentityCollection;
    using FolderType = DalsaTix.Core.Model.Capture.FolderType;

    /// <summary>
    /// Import export spa packege service
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Internal Methods

        /// <summary>
        /// Imports the main package and its child packages from streamData and returns the outcome
        /// for each item. The steps run in a fixed order because later steps read what earlier ones
        /// leave behind. Categories come before everything checked against them, custom service
        /// groups before forms, and capture data before document type variants. Tags are applied
        /// after the artifacts they tag. The method returns early only on a full import when
        /// ExcludePackagesWithSameOrLowerVersion returns false.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId="exportedNodeColors", Justification="ok")]
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals", Justification="ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification="Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Required")]
        internal SpaPackageImportResult GetSpaPackageImportResult(string sessionId, SpaPackageImportOptions importOptions, ResourceIdentity resource, Stream streamData, SpaPackageImportExportData spaPackageImportExportData)
        {
            // Every later step adds its per-item entries to this object, and it is the only value
            // returned. The caller gets it both on the early version exit and at the end, so the
            // same lists must be read in both cases.
            var spaPackageImportResult = new SpaPackageImportResult();
            // One helper instance does all the direct saves in this method: capture data, .NET
            // references, miscellaneous files, images, other assets and local .NET assemblies from
            // the stream.
            var importExportHelper = new ImportExportHelper();
            // Holds every InternalImport step together with the CanImportItem and UpdateCategory
            // checks used below. One instance serves the whole run, and each step is handed the
            // shared result, options and package data rather than keeping its own.
            var spaPackageImport = new SpaPackageImport();

            // Rollback data is gathered only when the server allows solution rollback. The package
            // identity is recorded in it only for a full import.
            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback)
            {
                // When rollback is off, RollbackLog stays null. Later code tests it for null
                // before it adds child packages, and the rollbackLog local below copies whatever
                // value is set here.
                spaPackageImportResult.RollbackLog = new RollbackLog();
                if (importOptions.SpaPackageImportType == SpaPackageImportType.FullImport)
                {
                    // For any other import type the log still exists but carries no package
                    // identity, so only full imports can be traced back to a package.
                    spaPackageImportResult.RollbackLog.PackageIdentity = spaPackageImportExportData.PackageSummary.SpaPackageIdentity;
                }
            }

            // Built once for the acting resource and shared by the resource extension entity
            // import and the process import. Both steps therefore work through the same importer
            // instance.
            var processExporterImporter = new ProcessesImporterExporter(resource, true);

            var serverService = new ServerService();
            // Parsed once from the stream. Its process, skin, page rendition, text code, reporting
            // tag and capture project collections feed several steps below. The whole object also
            // goes to the localisation file import.
            var exportedPackageInfo = serverService.GetPackageInformationFromStream(streamData);

            // The version read from PackageInfo.xml. It goes to the capture solution, resource,
            // skin, theme, work type, quick app, connection and source imports.
            string importedVersion = GetDBVersionOfKTAPackage(streamData, "PackageInfo.xml");

            // Reaching this line means GetDBVersionOfKTAPackage did not throw. Any archive with a
            // package info entry therefore has a root node that carries a dbversion attribute.
            // Only a full import overrides the caller's item selection; other import types keep
            // the options they were given.
            if (importOptions.SpaPackageImportType == SpaPackageImportType.FullImport)
            {
                this.SelectAllItemsInImportOptions(spaPackageImportExportData, importOptions);
            }

            // Ids of the packages in the data that the caller did not select. For example,
            // packages A, B and C with A and C selected give B. This is computed after
            // SelectAllItemsInImportOptions so a full import sees the selection that call leaves.
            IEnumerable<string> excludedPackages = spaPackageImportExportData.Packages.Where(x => importOptions.Packages.FindIndex(y => y.Identity.Id == x.Identity.Id) == -1).Select(z => z.Identity.Id);
            StringCollection packageIds = new StringCollection();
            // Copying the ids into a StringCollection runs the deferred LINQ query once.
            // Enumerating excludedPackages again would run the Where and FindIndex filter again.
            packageIds.AddRange(excludedPackages);

            // The main package goes in first so GetChildPackagesFromImportStream starts from it.
            // It is removed again right after the call, so from here on childPackages holds only
            // child packages. This relies on the helper leaving the main package at index 0.
            BaseCollection<SpaPackageImportExportData> childPackages = new BaseCollection<SpaPackageImportExportData>();
            childPackages.Add(spaPackageImportExportData);

            // childPackages is passed by ref, so the helper may replace the collection instance.
            // The RemoveAt below, and every later step, then works on whatever instance the helper
            // leaves behind.
            GetChildPackagesFromImportStream(streamData, spaPackageImportExportData, packageIds, ref childPackages);
            childPackages.RemoveAt(0);
            // Only a full import can stop here. The result then holds only what
            // ExcludePackagesWithSameOrLowerVersion added to its Packages list, and no import step
            // has run.
            if (importOptions.SpaPackageImportType == SpaPackageImportType.FullImport && !ExcludePackagesWithSameOrLowerVersion(spaPackageImportExportData, childPackages, spaPackageImportResult.Packages))
            {
                return spaPackageImportResult;
            }

            // On a full import, ExcludePackagesWithSameOrLowerVersion has already removed entries
            // from childPackages in place. The ids gathered here are therefore only those of the
            // children it kept. Other import types keep every child returned by the stream helper.
            StringCollection packageIdsInSystem = new StringCollection();
            packageIdsInSystem.AddRange(childPackages.Select(i => i.PackageSummary.SpaPackageIdentity.Id));
            // Only the child packages are looked up. The main package is not part of this version
            // check.
            SpaPackageSummaryCollection packagesInSystem = new SpaPackageReader().GetPackagesByIdentities(packageIdsInSystem);

            // A child whose installed version is higher gets a FailToImportSPAPackageVersion
            // entry, but the import still goes on; the entry only reports it. An equal or lower
            // installed version passes this check.
            childPackages.ForEach(childPackage =>
            {
                // Example: a child is installed at version 3 and the package holds version 2, so
                // Find returns the installed summary and an entry is added. With installed version
                // 2 and package version 2, or a child that is not installed, Find returns null and
                // nothing is added.
                if (packagesInSystem != null && packagesInSystem.Count > 0 && packagesInSystem.Find(package => package.SpaPackageIdentity.Id == childPackage.PackageSummary.SpaPackageIdentity.Id && package.SpaPackageIdentity.Version > childPackage.PackageSummary.SpaPackageIdentity.Version) != null)
                {
                    // Each flagged child gets its own entry in the Packages list. That is the same
                    // list where ExcludePackagesWithSameOrLowerVersion writes main-package version
                    // errors, so the caller reads all package-level problems from one place.
                    var importError = new SpaPackageItemImportError<SpaPackageIdentity>();
                    importError.Identity = childPackage.PackageSummary.SpaPackageIdentity;
                    importError.Error = new ImportErrorsInfo();
                    importError.Error.Errors.Add(ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailToImportSPAPackageVersion));
                    spaPackageImportResult.Packages.Add(importError);
                }
            });

            // Every artifact collection is declared up front as null. Most are assigned by the
            // reads that follow. exportedCaptureSolution and exportedQuickApp stay null when the
            // package data does not name them.
            SpaExportedItemCollection exportedCaptureSolution = null;
            SpaExportedItemCollection exportedCategory = null;
            SpaExportedItemCollection exportedPersonas = null;
            SpaExportedItemCollection exportedScanVrsPackageProfiles = null;
            SpaExportedItemCollection exportedSeparationPackageProfiles = null;
            SpaExportedItemCollection exportedPdfPackageProfiles = null;
            SpaExportedItemCollection exportedWorkAllocationRules = null;
            SpaExportedItemCollection exportedClassificationGroup = null;
            SpaExportedItemCollection exportedFolderType = null;
            SpaExportedItemCollection exportedDocumentConversion = null;
            SpaExportedItemCollection exportedBarcodePatchcodeProfile = null;
            SpaExportedItemCollection exportedGlobalFieldValidator = null;
            SpaExportedItemCollection exportedQuickApp = null;
            SpaExportedItemCollection exportedOAuthServers = null;
            SpaExportedItemCollection exportAIProviders = null;
            SpaExportedItemCollection exportedFormatter = null;
            SpaExportedItemCollection exportedNavigations = null;
            SpaExportedItemCollection exportedServerVariables = null;
            SpaExportedItemCollection exportedXmlServerVariables = null;
            SpaExportedItemCollection exportedResource = null;
            SpaExportedItemCollection exportedCurrencyCode = null;
            SpaExportedItemCollection exportedBusinessRule = null;
            SpaExportedItemCollection exportedCustomService = null;
            SpaExportedItemCollection exportedCustomServiceGroup = null;
            SpaExportedItemCollection exportedRegularExpression = null;
            SpaExportedItemCollection exportedDataModel = null;
            SpaExportedItemCollection exportedQueries = null;
            SpaExportedItemCollection exportedNoteType = null;
            SpaExportedItemCollection exportedHotKeys = null;
            SpaExportedItemCollection exportedNodeColors = null;
            SpaExportedItemCollection exportedDocTypeChunking = null;
            SpaExportedItemCollection exportedResultConfigurations = null;
            SpaExportedItemCollection exportedDevices = null;
            SpaExportedItemCollection exportedExtractionGroups = null;
            SpaExportedItemCollection exportedLookup = null;
            SpaExportedItemCollection exportedDeployments = null;
            SpaExportedItemCollection exportedExportConnectors = null;
            SpaExportedItemCollection exportedMiscellaneousFiles = null;
            SpaExportedItemCollection exportedDotNetAssemblies = null;
            SpaExportedItemCollection exportedTags = null;
            SpaExportedItemCollection exportedLayouts = null;
            SpaExportedItemCollection exportedEntities = null;
            SpaExportedItemCollection exportedDocTypeVariant = null;
            SpaExportedItemCollection exportedDocTypeSecurity = null;
            SpaExportedItemCollection exportedCaptureProjects = null;
            SpaExportedItemCollection exportedWorkType = null;
            SpaExportedItemCollection exportedJobSchedule = null;
            SpaExportedItemCollection exportedGlobalVariables = null;
            SpaExportedItemCollection exportedSite = null;
            SpaExportedItemCollection exportedConnectors = null;
            SpaExportedItemCollection exportedChecklistData = null;
            SpaExportedItemCollection exportedThemes = null;
            SpaExportedItemCollection exportedAlerts = null;
            SpaExportedItemCollection exportedEvents = null;
            SpaExportedItemCollection exportedTargets = null;
            SpaExportedItemCollection exportedConnections = null;
            SpaExportedItemCollection exportUnifiedWorkloadImportSources = null;
            SpaExportedItemCollection exportedAssets = null;

            // Every reader below takes the same stream, so it has to stay open and readable until
            // the method returns.
            exportedDataModel = this.GetInformationFromPackageForSpaImport(streamData, "DataModel");
            // GetInformationFromPackageForSpaImport always returns a new collection, so each
            // variable assigned this way is non-null from here on. That is why the later Count
            // tests on them carry no null check.
            exportedCurrencyCode = this.GetInformationFromPackageForSpaImport(streamData, "CurrencyCode");
            exportedConnectors = this.GetInformationFromPackageForSpaImport(streamData, "WebServices");
            exportedLookup = this.GetInformationFromPackageForSpaImport(streamData, "Lookup");
            exportedLayouts = this.GetInformationFromPackageForSpaImport(streamData, "CaptureControlLayout");
            // The scan, separation, PDF, document conversion and barcode profile folders read here
            // are used only inside the capture data block further down, together with the group
            // and folder type folders.
            exportedScanVrsPackageProfiles = this.GetInformationFromPackageForSpaImport(streamData, "ScanVrsProfile");
            exportedSeparationPackageProfiles = this.GetInformationFromPackageForSpaImport(streamData, "SeparationProfile");
            exportedPdfPackageProfiles = this.GetInformationFromPackageForSpaImport(streamData, "PdfGenerationProfile");
            exportedDocumentConversion = this.GetInformationFromPackageForSpaImport(streamData, "DocumentConversionProfile");
            exportedBarcodePatchcodeProfile = this.GetInformationFromPackageForSpaImport(streamData, "BarcodePatchcodeProfile");
            exportedPersonas = this.GetInformationFromPackageForSpaImport(streamData, "Persona");
            exportedGlobalFieldValidator = this.GetInformationFromPackageForSpaImport(streamData, "GlobalFieldValidator");
            exportedFormatter = this.GetInformationFromPackageForSpaImport(streamData, "FieldFormatter");
            exportedThemes = this.GetInformationFromPackageForSpaImport(streamData, "Theme");
            // Themes, navigations and sites are read here and tested right after by the cloud OCR
            // mode check, before they are imported near the end of the method.
            exportedNavigations = this.GetInformationFromPackageForSpaImport(streamData, "Navigation");
            exportedAlerts = this.GetInformationFromPackageForSpaImport(streamData, "Alert");
            exportedEvents = this.GetInformationFromPackageForSpaImport(streamData, "Event");
            exportedTargets = this.GetInformationFromPackageForSpaImport(streamData, "Target");
            exportedDotNetAssemblies = this.GetInformationFromPackageForSpaImport(streamData, "DotNetAssemblies");
            exportedMiscellaneousFiles = this.GetInformationFromPackageForSpaImport(streamData, "MiscellaneousFiles");
            exportedWorkAllocationRules = this.GetInformationFromPackageForSpaImport(streamData, "WorkAllocationRule");
            // The Asset folder read here can be extended later with the Images folder, when the
            // package does not hold exactly one image info file.
            exportedAssets = this.GetInformationFromPackageForSpaImport(streamData, "Asset");
            exportedSite = this.GetInformationFromPackageForSpaImport(streamData, "Site");
            exportedChecklistData = this.GetInformationFromPackageForSpaImport(streamData, "CheckListData");
            // The Category folder is read along with the others, but its import runs right after
            // the capture solution import, ahead of every other step.
            exportedCategory = this.GetInformationFromPackageForSpaImport(streamData, "Category");

            // The capture solution and quick app are read only when the data names them. Otherwise
            // these collections stay null, which is why the content flags below test for null.
            if (spaPackageImportExportData.CaptureSolution != null && !string.IsNullOrEmpty(spaPackageImportExportData.CaptureSolution.Id))
            {
                // The folder is read only when the data gives a non-empty capture solution id.
                // When the id is empty, the collection stays null and both the capture solution
                // import and its content flag are skipped.
                exportedCaptureSolution = this.GetInformationFromPackageForSpaImport(streamData, "CaptureSolution");
            }

            if (spaPackageImportExportData.QuickApp != null && !string.IsNullOrEmpty(spaPackageImportExportData.QuickApp.Id))
            {
                // Example: for QuickAppType QuickRpa, the "QuickRpa" folder is read. If that
                // folder is missing, the collection is empty and isQuickAppContentToBeImported
                // stays false, even though QuickApp names an id.
                string quickAppPackageArtifactName = "QuickApp";

                // The artifact name follows the quick app type. Any type other than QuickRpa and
                // QuickAIAgent reads "QuickApp".
                if (spaPackageImportExportData.QuickAppType == QuickAppType.QuickRpa)
                {
                    quickAppPackageArtifactName = "QuickRpa";
                }
                else if (spaPackageImportExportData.QuickAppType == QuickAppType.QuickAIAgent)
                {
                    quickAppPackageArtifactName = "QuickAIAgent";
                }

                // The collection read here is the one isQuickAppContentToBeImported tests. It also
                // feeds the quick app import near the end.
                exportedQuickApp = this.GetInformationFromPackageForSpaImport(streamData, quickAppPackageArtifactName);
            }

            // AI providers are read for every package, whatever the data names. They are imported
            // last, after tags are written.
            exportAIProviders = this.GetInformationFromPackageForSpaImport(streamData, "AIProvider");

            // Resource entries feed three places: worker resource validation, the resource
            // extension entity import and the resource import itself.
            exportedResource = this.GetInformationFromPackageForSpaImport(streamData, "Resource");
            exportedBusinessRule = this.GetInformationFromPackageForSpaImport(streamData, "BusinessRule");
            exportedCustomService = this.GetInformationFromPackageForSpaImport(streamData, "CustomService");
            exportedCustomServiceGroup = this.GetInformationFromPackageForSpaImport(streamData, "CustomServiceGroup");
            exportedRegularExpression = this.GetInformationFromPackageForSpaImport(streamData, "RegularExpression");
            exportedEntities = this.GetInformationFromPackageForSpaImport(streamData, "EntityDefinition");
            // Classification and extraction group folders are deserialized in the capture data
            // block. There each group's category is checked against this run's category results
            // and the server.
            exportedClassificationGroup = this.GetInformationFromPackageForSpaImport(streamData, "ClassificationGroup");
            exportedExtractionGroups = this.GetInformationFromPackageForSpaImport(streamData, "ExtractionGroup");
            exportedDocTypeVariant = this.GetInformationFromPackageForSpaImport(streamData, "DocumentTypeVariant");
            exportedDocTypeSecurity = this.GetInformationFromPackageForSpaImport(streamData, "DocumentTypeRetentionPolicy");
            exportedFolderType = this.GetInformationFromPackageForSpaImport(streamData, "FolderType");
            exportedCaptureProjects = this.GetInformationFromPackageForSpaImport(streamData, "CaptureProjectsData");
            // Server variables and XML expression server variables are read from two separate
            // folders and imported together by one call.
            exportedServerVariables = this.GetInformationFromPackageForSpaImport(streamData, "ServerVariable");
            exportedXmlServerVariables = this.GetInformationFromPackageForSpaImport(streamData, "ServerXmlExpressionVariable");
            // The "ThreadPool" folder is held in exportedResultConfigurations and goes to
            // InternalImportThreadPools.
            exportedResultConfigurations = this.GetInformationFromPackageForSpaImport(streamData, "ThreadPool");
            // The Tag folder's import only returns associations. They are written after the tagged
            // artifacts exist.
            exportedTags = this.GetInformationFromPackageForSpaImport(streamData, "Tag");
            exportedWorkType = this.GetInformationFromPackageForSpaImport(streamData, "WorkType");
            exportedJobSchedule = this.GetInformationFromPackageForSpaImport(streamData, "JobSchedule");
            exportedGlobalVariables = this.GetInformationFromPackageForSpaImport(streamData, "GlobalVariable");
            exportedQueries = this.GetInformationFromPackageForSpaImport(streamData, "Query");
            exportedNoteType = this.GetInformationFromPackageForSpaImport(streamData, "NoteTypes");
            exportedHotKeys = this.GetInformationFromPackageForSpaImport(streamData, "HotKeys");
            // Node colors are read here and passed to InternalImportNodeColors, which takes only
            // OverwriteNonVersionedItems and no item selection.
            exportedNodeColors = this.GetInformationFromPackageForSpaImport(streamData, "NodeColors");
            exportedDocTypeChunking = this.GetInformationFromPackageForSpaImport(streamData, "DocumentTypeChunking");
            exportedDevices = this.GetInformationFromPackageForSpaImport(streamData, "Devices");
            exportedExportConnectors = this.GetInformationFromPackageForSpaImport(streamData, "ExportConnectors");
            // Connections and import sources are among the last steps, run after tags are written.
            exportedConnections = this.GetInformationFromPackageForSpaImport(streamData, "ImportConnection");
            exportUnifiedWorkloadImportSources = this.GetInformationFromPackageForSpaImport(streamData, "ImportSource");
            exportedOAuthServers = this.GetInformationFromPackageForSpaImport(streamData, "OAuthServer");
            // Deployment files are used only when the package is stored at the end. File names
            // decide which configuration belongs to the main package and which to each child.
            exportedDeployments = this.GetInformationFromPackageForSpaImport(streamData, "Deployments");

            // This runs after every artifact is read and before any import step. In cloud OCR mode
            // a package with themes, navigations, sites, global variables or forms is rejected
            // before anything is imported.
            if (ApplicationSettings.IsInCloudOCRMode)
            {
                // The forms test reads the package data rather than a folder, because forms are
                // read from the stream later through GetFormInformationFromPackage.
                if (exportedThemes.Count > 0 || exportedNavigations.Count > 0
                    || exportedSite.Count > 0 || exportedGlobalVariables.Count > 0 || spaPackageImportExportData.Forms.Count > 0)
                {
                    // Throwing here leaves nothing imported. Only the rollback log created at the
                    // top exists, and it is dropped with the result object.
                    throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.FailedToImportInCloudMode, null);
                }
            }

            // Every import step, the package store and the tag writes sit inside this block, in
            // the order the steps depend on.
            if (importOptions != null)
            {
                // Worker resources are validated before anything is imported. The returned list is
                // what InternalImportResources imports later.
                var updatableResourcesToBeImported = spaPackageImport.ValidateAndGetWorkerResources(exportedResource, importOptions, spaPackageImportExportData, childPackages, spaPackageImportResult);

                // These flags also decide whether the package itself is stored at the end. It is
                // stored only when neither kind of content was imported.
                bool isCaptureSolutionContentToBeImported = exportedCaptureSolution != null && exportedCaptureSolution.Count > 0;
                // Both flags are fixed before any import runs. The quick app flag also goes to the
                // first form pass and gates the quick app import near the end.
                bool isQuickAppContentToBeImported = exportedQuickApp != null && exportedQuickApp.Count > 0;

                if (isCaptureSolutionContentToBeImported)
                {
                    // This runs before the category import, so it cannot use the category results
                    // that the next call fills.
                    spaPackageImport.InternalImportCaptureSolution(sessionId, exportedCaptureSolution, importOptions, spaPackageImportResult, resource, spaPackageImportExportData, childPackages, importedVersion);
                }

                // Categories must come first. Each category check further down looks the id up in
                // spaPackageImportResult.Categories, which this call fills.
                spaPackageImport.InternalImportCategories(exportedCategory, importOptions, spaPackageImportResult, resource, spaPackageImportExportData, childPackages);

                // This local is passed by ref to this call and to the later save calls. It is a
                // copy of the reference, so an instance assigned through ref stays in the local
                // and is not seen through spaPackageImportResult.RollbackLog.
                var rollbackLog = spaPackageImportResult.RollbackLog;
                // This step is not given the result object. Its outcome goes only through the
                // importer and the rollback log, which it may set through ref.
                spaPackageImport.InternalImportResourceExtensionEntity(exportedResource, importOptions, processExporterImporter, ref rollbackLog);

                // Runs after the resource extension entity import and uses the list returned by
                // worker resource validation, not the raw exported resources.
                spaPackageImport.InternalImportResources(resource, exportedResource, importOptions, spaPackageImportResult, spaPackageImportExportData, updatableResourcesToBeImported, childPackages, importedVersion);

                // Checklist data is imported right after resources, with the acting resource
                // passed along.
                spaPackageImport.InternalImportChecklistData(resource, exportedChecklistData, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Both server variable folders go into one call, so plain and XML expression
                // variables are filtered and imported together.
                spaPackageImport.InternalImportServerVariables(exportedServerVariables, exportedXmlServerVariables, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // The "WebServices" folder, held in exportedConnectors, is imported here. This is
                // separate from the export connector mappings and the import connections handled
                // later.
                spaPackageImport.InternalImportWebServices(resource, exportedConnectors, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Business rules also receive the exported process collection. They are imported
                // before the process import further down.
                spaPackageImport.InternalImportBusinessRules(exportedBusinessRule, exportedPackageInfo.ExportedProcessCollection, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, resource);

                // Lookups are imported with the acting resource and filtered by the same options
                // and child packages as the other steps.
                spaPackageImport.InternalImportLookups(resource, exportedLookup, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Filled by the custom service group import. Before forms are imported, a key's
                // DesignTimeType found in the main package's form info is replaced with the
                // value's DesignTimeType.
                var customServiceGroupConflictsError = new Dictionary<CustomServiceGroup, CustomServiceGroup>();

                // The dictionary is passed by ref, so this step may fill or replace it. The form
                // pass reads whatever it holds afterwards.
                spaPackageImport.InternalImportCustomServiceGroups(exportedCustomServiceGroup, resource, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, exportedPackageInfo.ExportedProcessCollection, ref customServiceGroupConflictsError);

                // Custom services are imported after their groups.
                spaPackageImport.InternalImportCustomServices(resource, exportedCustomService, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Data models are imported before entities, queries and processes.
                spaPackageImport.InternalImportDataModels(exportedDataModel, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Currency codes are imported with the acting resource, after data models.
                spaPackageImport.InternalImportCurrencyCodes(resource, exportedCurrencyCode, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Holds the processes of the main package and of every child package, and the
                // entity import receives all of them.
                ImportExportPackageSummaryCollection<ProcessIdentity> processesInMainPackage = new ImportExportPackageSummaryCollection<ProcessIdentity>();
                // The main package's processes go in first, then each child's processes in
                // childPackages order.
                processesInMainPackage.AddRange(spaPackageImportExportData.Processes);
                foreach (var childPackage in childPackages)
                {
                    processesInMainPackage.AddRange(childPackage.Processes);
                }

                // Starts empty. One instance is shared by the query, process, work allocation rule
                // and form imports, so later steps see what earlier ones add.
                WorkQueueDefinitionIdentityCollection targetWorkQueueDefinitionIdentityCollection = new WorkQueueDefinitionIdentityCollection();
                // Entity definitions receive the combined process list as well as the child
                // packages themselves.
                spaPackageImport.InternalImportEntities(resource, exportedEntities, importOptions, spaPackageImportResult, spaPackageImportExportData, processesInMainPackage, childPackages);

                // Thread pool settings are filtered by the options and child packages like the
                // other artifacts.
                spaPackageImport.InternalImportThreadPools(exportedResultConfigurations, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Tag associations are only collected here. They are written near the end, once
                // the tagged artifacts exist and the associations of failed artifacts are removed.
                TaggedItemCollection itemTagsToApply = spaPackageImport.InternalImportTags(exportedTags, resource, spaPackageImportResult);

                // The regular expression collection is used twice: imported here, and passed
                // unchanged to SaveCaptureData in the capture block.
                spaPackageImport.InternalImportRegularExpression(exportedRegularExpression, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Capture control layouts are imported with the acting resource, before the
                // capture data block.
                spaPackageImport.InternalImportCaptureControlLayout(resource, exportedLayouts, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Personas are imported with the acting resource, before the capture data block.
                spaPackageImport.InternalImportPersonas(resource, exportedPersonas, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // First user of the shared work queue definition collection. Whatever the query
                // import adds is visible to the process, work allocation rule and form imports.
                spaPackageImport.InternalImportQueries(resource, exportedQueries, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, targetWorkQueueDefinitionIdentityCollection);

                // The document group collection stays null unless extraction groups are selected
                // and present. It and the list of ids that failed or warned are both passed to the
                // document type variant import.
                DocumentGroupCollection targetDocumentGroupCollection = null;
                // Filled only from the capture save results. It stays empty when the capture block
                // saves nothing.
                StringCollection targetCearTextContentDocumentGroupCollection = new StringCollection();

                // This block is entered when any capture artifact collection was read. Each kind
                // inside is still gated by its own import option.
                if ((exportedScanVrsPackageProfiles != null) || (exportedSeparationPackageProfiles != null) || (exportedPdfPackageProfiles != null) || (exportedClassificationGroup != null) || (exportedExtractionGroups != null) || (exportedFolderType != null) || (exportedFormatter != null) || (exportedGlobalFieldValidator != null) || (exportedCaptureProjects != null) || (exportedDocumentConversion != null) || (exportedBarcodePatchcodeProfile != null))
                {
                    #region Import Capture Data
                    // GetInformationFromPackageForSpaImport always returns a collection, so the
                    // guard above is met whenever this code runs. Which kinds are saved is decided
                    // by each option and count test below.
                    ScanVrsProfileCollection targetScanVrsProfiles = null;
                    SeparationProfileCollection targetSeparationProfiles = null;
                    PdfGenerationProfileCollection targetPdfGenerationProfiles = null;
                    ClassificationGroupCollection targetClassificationGroupCollection = null;
                    FolderTypeCollection targetFolderTypeCollection = null;
                    FieldFormatterCollection targetFieldFormatterCollection = null;
                    GlobalFieldValidatorCollection targetGlobalFieldValidatorCollection = null;
                    ProjectInfoCollection targetProjectInfoCollection = null;
                    DocConversionProfileCollection targetDocumentConversionProfileCollection = null;
                    BarcodePatchcodeProfileCollection targetBarcodePatchcodeProfileCollection = null;

                    // Only the first entry's XML is read, because it holds the whole collection
                    // for this kind. When the option for a kind is null, that kind is skipped and
                    // its target stays null.
                    if (importOptions.ScanVrsProfiles != null && exportedScanVrsPackageProfiles.Count > 0)
                    {
                        // Each profile kind follows the same shape: deserialize everything, then
                        // copy into a fresh target only the items that pass CanImportItem.
                        ScanVrsProfileCollection allScanVrsProfiles = (ScanVrsProfileCollection)XmlConverter.ConvertFromXml(exportedScanVrsPackageProfiles[0].Xml, typeof(ScanVrsProfileCollection));

                        targetScanVrsProfiles = new ScanVrsProfileCollection();
                        foreach (ScanVrsProfile profile in allScanVrsProfiles)
                        {
                            // CanImportItem decides per id, using the artifact type, the main and
                            // child package data and the options. A profile it rejects is left out
                            // with no result entry.
                            if (spaPackageImport.CanImportItem(profile.Identity.Id, SpaPackageArtifactType.ScanVrsProfile, spaPackageImportExportData, childPackages, importOptions))
                            {
                                targetScanVrsProfiles.Add(profile);
                            }
                        }
                    }

                    if (importOptions.SeparationProfiles != null && exportedSeparationPackageProfiles.Count > 0)
                    {
                        SeparationProfileCollection allSeparationProfiles = (SeparationProfileCollection)XmlConverter.ConvertFromXml(exportedSeparationPackageProfiles[0].Xml, typeof(SeparationProfileCollection));

                        targetSeparationProfiles = new SeparationProfileCollection();
                        foreach (SeparationProfile profile in allSeparationProfiles)
                        {
                            // A profile without a last modified date (DateTime.MinValue) gets the
                            // local current time. This happens before the selection check, so
                            // unselected profiles are changed as well, though they are not saved.
                            DateTime lastModifiedDate = profile.LastModifiedDate;
                            // Example: a profile whose date was never set compares equal to
                            // DateTime.MinValue and gets DateTime.Now. A profile with any real
                            // date keeps it.
                            if (lastModifiedDate.Equals(DateTime.MinValue))
                            {
                                profile.LastModifiedDate = DateTime.Now;
                            }

                            if (spaPackageImport.CanImportItem(profile.Identity.Id, SpaPackageArtifactType.SeparationProfile, spaPackageImportExportData, childPackages, importOptions))
                            {
                                targetSeparationProfiles.Add(profile);
                            }
                        }
                    }

                    if (importOptions.PDFGenerationProfiles != null && exportedPdfPackageProfiles.Count > 0)
                    {
                        PdfGenerationProfileCollection allPdfGenerationProfiles = (PdfGenerationProfileCollection)XmlConverter.ConvertFromXml(exportedPdfPackageProfiles[0].Xml, typeof(PdfGenerationProfileCollection));

                        targetPdfGenerationProfiles = new PdfGenerationProfileCollection();
                        foreach (PdfGenerationProfile profile in allPdfGenerationProfiles)
                        {
                            if (spaPackageImport.CanImportItem(profile.Identity.Id, SpaPackageArtifactType.PdfProfiles, spaPackageImportExportData, childPackages, importOptions))
                            {
                                targetPdfGenerationProfiles.Add(profile);
                            }
                        }
                    }

                    if (importOptions.DocumentConversionProfiles != null && exportedDocumentConversion.Count > 0)
                    {
                        DocConversionProfileCollection allDocumentConversionProfile = (DocConversionProfileCollection)XmlConverter.ConvertFromXml(exportedDocumentConversion[0].Xml, typeof(DocConversionProfileCollection));

                        targetDocumentConversionProfileCollection = new DocConversionProfileCollection();
                        foreach (DocumentConversionProfile profile in allDocumentConversionProfile)
                        {
                            if (spaPackageImport.CanImportItem(profile.Identity.Id, SpaPackageArtifactType.DocConversionProfile, spaPackageImportExportData, childPackages, importOptions))
                            {
                                targetDocumentConversionProfileCollection.Add(profile);
                            }
                        }
                    }

                    if (importOptions.BarcodePatchcodeProfiles != null && exportedBarcodePatchcodeProfile.Count > 0)
                    {
                        BarcodePatchcodeProfileCollection allBarcodePatchcodeProfile = (BarcodePatchcodeProfileCollection)XmlConverter.ConvertFromXml(exportedBarcodePatchcodeProfile[0].Xml, typeof(BarcodePatchcodeProfileCollection));

                        targetBarcodePatchcodeProfileCollection = new BarcodePatchcodeProfileCollection();
                        foreach (BarcodePatchcodeProfile profile in allBarcodePatchcodeProfile)
                        {
                            if (spaPackageImport.CanImportItem(profile.Identity.Id, SpaPackageArtifactType.SeparationBarcodePatchcodeProfile, spaPackageImportExportData, childPackages, importOptions))
                            {
                                targetBarcodePatchcodeProfileCollection.Add(profile);
                            }
                        }
                    }

                    // One reader serves the category checks of classification groups, extraction
                    // groups, folder types, formatters and validators.
                    CategoryReader reader = new CategoryReader();

                    #region Classification Groups

                    if (importOptions.ClassificationGroups != null && exportedClassificationGroup.Count > 0)
                    {
                        ClassificationGroupCollection allClassificationGroups = (ClassificationGroupCollection)XmlConverter.ConvertFromXml(exportedClassificationGroup[0].Xml, typeof(ClassificationGroupCollection));

                        targetClassificationGroupCollection = new ClassificationGroupCollection();
                        foreach (ClassificationGroup classificationGroup in allClassificationGroups)
                        {
                            // Groups that fail CanImportItem never reach the category check and
                            // get no entry.
                            if (spaPackageImport.CanImportItem(classificationGroup.Identity.Id, SpaPackageArtifactType.ClassificationGroup, spaPackageImportExportData, childPackages, importOptions))
                            {
                                // A group is kept only when its category is not among this run's
                                // category results and already exists on the server. A group whose
                                // category appears in those results is left out with no entry of
                                // its own.
                                string categoryId = classificationGroup.Category.Id;

                                try
                                {
                                    // FindIndex gives -1 when no category result of this run has
                                    // the id. Only then is the server asked whether the category
                                    // exists.
                                    if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                    {
                                        CategoryIdentity category = new CategoryIdentity();
                                        category.Id = categoryId;
                                        // Example: category C is neither in this run's results nor
                                        // on the server. The throw below is caught, and the group
                                        // gets a FailedReadingCategory entry instead of stopping
                                        // the import.
                                        if (!reader.CheckCategoryIdExists(category))
                                        {
                                            throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                        }

                                        targetClassificationGroupCollection.Add(classificationGroup);
                                    }
                                }
                                catch (UserException ex)
                                {
                                    var item = new SpaPackageItemImportError<ClassificationGroupIdentity>();
                                    item.Identity = classificationGroup.Identity;

                                    // Only a CategoryDoesNotExist code adds an entry. A
                                    // UserException with any other code leaves the group out with
                                    // no entry, and other exception types are not caught here.
                                    if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                    {
                                        item.Error = new ImportErrorsInfo();
                                        // The message carries no item name. The entry's Identity
                                        // is what names the failed group.
                                        item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                        spaPackageImportResult.ClassificationGroups.Add(item);
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region Extraction Groups

                    if (importOptions.ExtractionGroups != null && exportedExtractionGroups.Count > 0)
                    {
                        // Only the first entry's XML is read, as with the other capture kinds.
                        DocumentGroupCollection allDocumentGroups = (DocumentGroupCollection)XmlConverter.ConvertFromXml(exportedExtractionGroups[0].Xml, typeof(DocumentGroupCollection));

                        // Unlike the other targets, this collection also leaves the capture block
                        // and reaches the document type variant import.
                        targetDocumentGroupCollection = new DocumentGroupCollection();
                        foreach (DocumentGroup documentGroup in allDocumentGroups)
                        {
                            if (spaPackageImport.CanImportItem(documentGroup.Identity.Id, SpaPackageArtifactType.ExtractionGroup, spaPackageImportExportData, childPackages, importOptions))
                            {
                                // The category id is taken before
                                // UpdateTableFieldForIsVerificationDisplayField runs.
                                string categoryId = documentGroup.Category.Id;
                                // This runs before the category check, so groups rejected there
                                // are changed too.
                                this.UpdateTableFieldForIsVerificationDisplayField(documentGroup);

                                if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                {
                                    try
                                    {
                                        CategoryIdentity category = new CategoryIdentity();
                                        category.Id = categoryId;
                                        if (!reader.CheckCategoryIdExists(category))
                                        {
                                            throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                        }

                                        targetDocumentGroupCollection.Add(documentGroup);
                                    }
                                    catch (UserException ex)
                                    {
                                        var item = new SpaPackageItemImportError<DocumentGroupIdentity>();
                                        item.Identity = documentGroup.Identity;

                                        if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                        {
                                            item.Error = new ImportErrorsInfo();
                                            item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                            // Category failures of document groups go to
                                            // ExtractionGroups, the same list that later receives
                                            // the document group save results.
                                            spaPackageImportResult.ExtractionGroups.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region Folders

                    if (importOptions.Folders != null && exportedFolderType.Count > 0)
                    {
                        // Folder types follow the same option, CanImportItem and category steps as
                        // the groups above.
                        FolderTypeCollection allFolderTypes = (FolderTypeCollection)XmlConverter.ConvertFromXml(exportedFolderType[0].Xml, typeof(FolderTypeCollection));

                        targetFolderTypeCollection = new FolderTypeCollection();
                        foreach (FolderType folderType in allFolderTypes)
                        {
                            if (spaPackageImport.CanImportItem(folderType.Identity.Id, SpaPackageArtifactType.FolderType, spaPackageImportExportData, childPackages, importOptions))
                            {
                                string categoryId = folderType.Category.Id;

                                if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                {
                                    try
                                    {
                                        CategoryIdentity category = new CategoryIdentity();
                                        category.Id = categoryId;

                                        if (!reader.CheckCategoryIdExists(category))
                                        {
                                            throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                        }

                                        targetFolderTypeCollection.Add(folderType);
                                    }
                                    catch (UserException ex)
                                    {
                                        var item = new SpaPackageItemImportError<FolderTypeIdentity>();
                                        item.Identity = folderType.Identity;

                                        if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                        {
                                            item.Error = new ImportErrorsInfo();
                                            item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                            // Folder type category failures and later folder type
                                            // save results share the Folders list.
                                            spaPackageImportResult.Folders.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    #region Capture Projects

                    // Capture projects are not filtered by the import options or by CanImportItem.
                    // Every project in the package is taken, and each project's category goes
                    // through UpdateCategory first.
                    if (exportedCaptureProjects.Count > 0)
                    {
                        // The target is built straight from the first entry's XML, with no
                        // selection and no category check, so every project in the package is sent
                        // to the save.
                        targetProjectInfoCollection = (ProjectInfoCollection)XmlConverter.ConvertFromXml(exportedCaptureProjects[0].Xml, typeof(ProjectInfoCollection));

                        foreach (var projectInfo in targetProjectInfoCollection)
                        {
                            // Runs on every project before the save, whether or not its category
                            // was imported this run.
                            spaPackageImport.UpdateCategory(projectInfo.Category);
                        }
                    }

                    #endregion

                    #region Formatters

                    if (importOptions.Formatters != null && exportedFormatter.Count > 0)
                    {
                        // Formatters pass the same option, CanImportItem and category steps as
                        // folder types.
                        FieldFormatterCollection allFieldFormatterCollection = (FieldFormatterCollection)XmlConverter.ConvertFromXml(exportedFormatter[0].Xml, typeof(FieldFormatterCollection));

                        targetFieldFormatterCollection = new FieldFormatterCollection();
                        foreach (FieldFormatter fieldFormatter in allFieldFormatterCollection)
                        {
                            if (spaPackageImport.CanImportItem(fieldFormatter.Identity.Id, SpaPackageArtifactType.FieldFormatter, spaPackageImportExportData, childPackages, importOptions))
                            {
                                string categoryId = fieldFormatter.Category.Id;
                                if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                {
                                    try
                                    {
                                        CategoryIdentity category = new CategoryIdentity();
                                        category.Id = categoryId;
                                        if (!reader.CheckCategoryIdExists(category))
                                        {
                                            throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                        }

                                        targetFieldFormatterCollection.Add(fieldFormatter);
                                    }
                                    catch (UserException ex)
                                    {
                                        var item = new SpaPackageItemImportError<FormatterIdentity>();
                                        // Only Id and Name are copied into the identity of the
                                        // error entry.
                                        item.Identity = new FormatterIdentity() { Id = fieldFormatter.Identity.Id, Name = fieldFormatter.Identity.Name };

                                        if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                        {
                                            item.Error = new ImportErrorsInfo();
                                            item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                            // Formatter category failures are the only formatter
                                            // entries this method adds; the save result loop below
                                            // has no formatter case.
                                            spaPackageImportResult.Formatters.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    #region Validators

                    if (importOptions.FieldValidators != null && exportedGlobalFieldValidator.Count > 0)
                    {
                        // Validators pass the same option, CanImportItem and category steps as
                        // formatters.
                        GlobalFieldValidatorCollection allGlobalFieldValidatorCollection = (GlobalFieldValidatorCollection)XmlConverter.ConvertFromXml(exportedGlobalFieldValidator[0].Xml, typeof(GlobalFieldValidatorCollection));

                        targetGlobalFieldValidatorCollection = new GlobalFieldValidatorCollection();

                        foreach (GlobalFieldValidator globalfieldvalidator in allGlobalFieldValidatorCollection)
                        {
                            // Identity is read through the Validator type, both for the check and
                            // for the error entry.
                            if (spaPackageImport.CanImportItem(((Validator)globalfieldvalidator).Identity.Id, SpaPackageArtifactType.GlobalFieldValidation, spaPackageImportExportData, childPackages, importOptions))
                            {
                                string categoryId = globalfieldvalidator.Category.Id;
                                if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                {
                                    try
                                    {
                                        CategoryIdentity category = new CategoryIdentity();
                                        category.Id = categoryId;

                                        if (!reader.CheckCategoryIdExists(category))
                                        {
                                            throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                        }
                                        targetGlobalFieldValidatorCollection.Add(globalfieldvalidator);
                                    }
                                    catch (UserException ex)
                                    {
                                        var item = new SpaPackageItemImportError<ValidatorIdentity>();
                                        item.Identity = new ValidatorIdentity() { Id = ((Validator)globalfieldvalidator).Identity.Id, Name = ((Validator)globalfieldvalidator).Identity.Name };

                                        if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                        {
                                            item.Error = new ImportErrorsInfo();
                                            item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                            // Validator category failures are the only validator
                                            // entries this method adds; the save result loop below
                                            // has no validator case.
                                            spaPackageImportResult.FieldValidators.Add(item);
                                        }
                                    }
                                }
                            }
                        }
                    }

                    #endregion

                    // Kinds that were not selected stay null and reach SaveCaptureData as null.
                    CaptureProfiles captureProfiles = new CaptureProfiles();
                    captureProfiles.SeparationProfiles = targetSeparationProfiles;
                    captureProfiles.ScanVrsProfiles = targetScanVrsProfiles;
                    captureProfiles.PdfGenerationProfiles = targetPdfGenerationProfiles;
                    captureProfiles.DocConversionProfiles = targetDocumentConversionProfileCollection;
                    // Only the five profile kinds travel inside CaptureProfiles. Groups, folder
                    // types, projects, formatters and validators are separate SaveCaptureData
                    // arguments.
                    captureProfiles.BarcodePatchcodeProfiles = targetBarcodePatchcodeProfileCollection;

                    // All selected capture data is saved in one call. The returned collection has
                    // one result per item.
                    var result = importExportHelper.SaveCaptureData(targetDocumentGroupCollection, targetFolderTypeCollection, targetClassificationGroupCollection, targetProjectInfoCollection, captureProfiles, targetFieldFormatterCollection, targetGlobalFieldValidatorCollection, resource, exportedPackageInfo.ExportedCaptureProjects, spaPackageImportResult, importOptions.OverwriteNonVersionedItems, spaPackageImportExportData.Version, exportedRegularExpression);

                    // Every result of a matched object type becomes an entry, so items saved
                    // without trouble are listed too, with neither Error nor Warning set. Null
                    // results are skipped.
                    foreach (CaptureImportResult captureImportResult in result)
                    {
                        // The save also receives the result object, the exported capture projects,
                        // OverwriteNonVersionedItems, the package data version and the raw regular
                        // expressions. This loop then turns each returned result into an entry.
                        if (captureImportResult != null)
                        {
                            string message = string.Empty;

                            // Example: a document group that failed and a classification group
                            // that warned both add their ids, while a folder type saved without
                            // trouble adds none.
                            if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings || captureImportResult.ResultType == ImportResultType.FailToImport)
                            {
                                // Ids of items that failed or imported with warnings. The document
                                // type variant import receives them.
                                targetCearTextContentDocumentGroupCollection.Add(captureImportResult.Id);
                            }

                            // Any type other than SuccessfulWithWarnings gets the failure text,
                            // but that text is attached only when the result is FailToImport.
                            if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                            {
                                // The text names the object type through its enum description,
                                // followed by the item name from the result.
                                message = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.ItemImportedSuccessfullybutWithWarning), EnumDescriptor.GetDescription(captureImportResult.ObjectType), captureImportResult.Name);
                            }
                            else
                            {
                                message = String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedToImport), EnumDescriptor.GetDescription(captureImportResult.ObjectType), captureImportResult.Name);
                            }

                            // ObjectType selects at most one list below. A result of any other
                            // object type adds no entry here, though its id can still be added to
                            // the list above.
                            if (captureImportResult.ObjectType == CaptureObjectType.DocumentGroup)
                            {
                                var documentGroup = new SpaPackageItemImportError<DocumentGroupIdentity>();
                                // Group and folder type identities carry the Version from the
                                // result.
                                documentGroup.Identity = new DocumentGroupIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name, Version = captureImportResult.Version };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    documentGroup.Error = new ImportErrorsInfo();
                                    documentGroup.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    documentGroup.Warning = new ImportWarningsInfo();
                                    documentGroup.Warning.Warnings.Add(message);
                                }

                                // Save results for document groups are listed under
                                // ExtractionGroups, next to any category failures added earlier.
                                spaPackageImportResult.ExtractionGroups.Add(documentGroup);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.ClassificationGroup)
                            {
                                SpaPackageItemImportError<ClassificationGroupIdentity> classificationGroup = new SpaPackageItemImportError<ClassificationGroupIdentity>();
                                classificationGroup.Identity = new ClassificationGroupIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name, Version = captureImportResult.Version };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    classificationGroup.Error = new ImportErrorsInfo();
                                    classificationGroup.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    classificationGroup.Warning = new ImportWarningsInfo();
                                    classificationGroup.Warning.Warnings.Add(message);
                                }

                                // Classification group save results share the ClassificationGroups
                                // list with the category failures added earlier.
                                spaPackageImportResult.ClassificationGroups.Add(classificationGroup);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.FolderType)
                            {
                                SpaPackageItemImportError<FolderTypeIdentity> folderType = new SpaPackageItemImportError<FolderTypeIdentity>();
                                folderType.Identity = new FolderTypeIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name, Version = captureImportResult.Version };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    folderType.Error = new ImportErrorsInfo();
                                    folderType.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    folderType.Warning = new ImportWarningsInfo();
                                    folderType.Warning.Warnings.Add(message);
                                }

                                // Folder type save results are appended after any category
                                // failures in Folders.
                                spaPackageImportResult.Folders.Add(folderType);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.PdfGenerationProfile)
                            {
                                var pdfProfile = new SpaPackageItemImportError<PdfGenerationProfileIdentity>();
                                // Profile identities are built without a Version, unlike those of
                                // groups and folder types.
                                pdfProfile.Identity = new PdfGenerationProfileIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    pdfProfile.Error = new ImportErrorsInfo();
                                    pdfProfile.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    pdfProfile.Warning = new ImportWarningsInfo();
                                    pdfProfile.Warning.Warnings.Add(message);
                                }

                                // Each profile kind has its own result list, and all five are
                                // filled from this loop only.
                                spaPackageImportResult.PdfGenerationProfiles.Add(pdfProfile);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.DocumentConversionProfile)
                            {
                                var docConversionProfile = new SpaPackageItemImportError<DocumentConversionProfileIdentity>();
                                docConversionProfile.Identity = new DocumentConversionProfileIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    docConversionProfile.Error = new ImportErrorsInfo();
                                    docConversionProfile.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    docConversionProfile.Warning = new ImportWarningsInfo();
                                    docConversionProfile.Warning.Warnings.Add(message);
                                }

                                spaPackageImportResult.DocumentConversionProfiles.Add(docConversionProfile);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.ScanVrsProfile)
                            {
                                var scanProfile = new SpaPackageItemImportError<ScanVrsProfileIdentity>();
                                scanProfile.Identity = new ScanVrsProfileIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    scanProfile.Error = new ImportErrorsInfo();
                                    scanProfile.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    scanProfile.Warning = new ImportWarningsInfo();
                                    scanProfile.Warning.Warnings.Add(message);
                                }

                                spaPackageImportResult.ScanVrsProfiles.Add(scanProfile);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.SeparationProfile)
                            {
                                var separationProfile = new SpaPackageItemImportError<SeparationProfileIdentity>();
                                separationProfile.Identity = new SeparationProfileIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    separationProfile.Error = new ImportErrorsInfo();
                                    separationProfile.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    separationProfile.Warning = new ImportWarningsInfo();
                                    separationProfile.Warning.Warnings.Add(message);
                                }

                                spaPackageImportResult.SeparationProfiles.Add(separationProfile);
                            }

                            if (captureImportResult.ObjectType == CaptureObjectType.BarcodePatchcodeProfile)
                            {
                                var barcodeProfile = new SpaPackageItemImportError<BarcodePatchcodeProfileIdentity>();
                                barcodeProfile.Identity = new BarcodePatchcodeProfileIdentity() { Id = captureImportResult.Id, Name = captureImportResult.Name };

                                if (captureImportResult.ResultType == ImportResultType.FailToImport)
                                {
                                    barcodeProfile.Error = new ImportErrorsInfo();
                                    barcodeProfile.Error.Errors.Add(message);
                                }
                                else if (captureImportResult.ResultType == ImportResultType.SuccessfulWithWarnings)
                                {
                                    barcodeProfile.Warning = new ImportWarningsInfo();
                                    barcodeProfile.Warning.Warnings.Add(message);
                                }

                                spaPackageImportResult.BarcodePatchcodeProfiles.Add(barcodeProfile);
                            }
                        }
                    }
                    #endregion
                }

                // This must follow the capture save, because it takes the saved document groups
                // and the ids that failed or warned.
                spaPackageImport.InternalImportDocumentTypeVariants(exportedDocTypeVariant, exportedExtractionGroups, resource, spaPackageImportResult, spaPackageImportExportData, childPackages, importOptions, targetDocumentGroupCollection, targetCearTextContentDocumentGroupCollection);

                // Retention policies get neither import options nor child packages, so every entry
                // in the folder goes to this step.
                spaPackageImport.InternalImportDocumentTypeRetentionPolicies(resource, exportedDocTypeSecurity, spaPackageImportResult);

                // Stays empty unless export connector mappings are requested. The process import
                // right after receives this collection either way.
                ConnectorDeploymentPropertyCollection connectorDeployments = new ConnectorDeploymentPropertyCollection();
                // When ProcessImportOptions is null, the mapping import is skipped and the process
                // import gets the empty collection.
                if (importOptions.ProcessImportOptions != null && importOptions.ProcessImportOptions.IncludeExportConnectorMappings)
                {
                    // Replaces the empty collection with the mappings built from the
                    // "ExportConnectors" folder.
                    connectorDeployments = spaPackageImport.InternalImportExportConnectorMappings(exportedExportConnectors, importOptions, spaPackageImportExportData);
                }

                // Processes run after queries, so queues added by the query import are already in
                // the shared collection.
                spaPackageImport.InternalImportProcesses(exportedPackageInfo.ExportedProcessCollection, importOptions, spaPackageImportResult, processExporterImporter, spaPackageImportExportData, childPackages, targetWorkQueueDefinitionIdentityCollection, connectorDeployments);

                // Skins come from the parsed package info rather than from a folder read above.
                spaPackageImport.InternalImportSkins(exportedPackageInfo.ExportedSkinsCollection, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, importedVersion);

                // Job schedules are filtered by the options and child packages like the other
                // artifacts.
                spaPackageImport.InternalImportJobSchedules(exportedJobSchedule, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Work allocation rules see the queues that the query and process imports added to
                // the shared collection.
                spaPackageImport.InternalImportWorkAllocationRules(exportedWorkAllocationRules, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, targetWorkQueueDefinitionIdentityCollection);

                // References are filtered by CanImportItem and saved together. The block is
                // skipped when no references are selected or none were exported.
                if (exportedDotNetAssemblies != null && exportedDotNetAssemblies.Count > 0 && importOptions.DotNetReferences != null)
                {
                    // Only the first entry's XML is read, and it holds every exported reference.
                    DotNetReferenceCollection allDotNetReferences = (DotNetReferenceCollection)XmlConverter.ConvertFromXml(exportedDotNetAssemblies[0].Xml, typeof(DotNetReferenceCollection));

                    DotNetReferenceCollection dotNetReferenceCollection = new DotNetReferenceCollection();
                    foreach (DotNetReference reference in allDotNetReferences)
                    {
                        // References are matched by ReferenceInfo.ReferenceId rather than by an
                        // Identity property.
                        if (spaPackageImport.CanImportItem(reference.ReferenceInfo.ReferenceId, SpaPackageArtifactType.DotNetReferences, spaPackageImportExportData, childPackages, importOptions))
                        {
                            dotNetReferenceCollection.Add(reference);
                        }
                    }

                    // Called even when no reference passed CanImportItem. The rollback log goes
                    // through ref, like the other direct saves.
                    importExportHelper.SaveReferences(dotNetReferenceCollection, false, ref rollbackLog);

                    // In a multitenant deployment, every selected reference gets a
                    // MultitenancyLoadDLLFromLocation warning that names its ReferencePath.
                    if (ApplicationSettings.IsMultitenantDeployment)
                    {
                        foreach (DotNetReference reference in dotNetReferenceCollection)
                        {
                            // The entry's Identity is the ReferenceInfo object itself.
                            var item = new SpaPackageItemImportError<DotNetReferenceIdentity>()
                            {
                                Identity = reference.ReferenceInfo
                            };

                            item.Warning = new ImportWarningsInfo()
                            {
                                ImportWarningType = ImportWarningType.MultitenancyLoadDLLFromLocation
                            };
                            // The message is built from the reference's ReferencePath.
                            item.Warning.Warnings.Add(Strings.GetString(StringName.MultitenancyMessageLoadDLLFromLocation, reference.ReferenceInfo.ReferencePath));
                            spaPackageImportResult.LocalDotNetAssemblies.Add(item);
                        }
                    }
                }

                // This runs for every import, apart from the check below. It receives
                // importOptions.MiscellaneousFiles even when that is null.
                importExportHelper.ImportMiscFilesFromStream(streamData, importOptions.OverwriteNonVersionedItems, importOptions.MiscellaneousFiles, true);

                // This block runs only when the package has miscellaneous files and the caller
                // supplied a selection for them.
                if (exportedMiscellaneousFiles != null && exportedMiscellaneousFiles.Count > 0 && importOptions.MiscellaneousFiles != null)
                {

                    // Only the first entry's XML is read, and it holds the whole asset collection
                    // for this folder.
                    AssetCollection allMiscellaneousFiles = (AssetCollection)XmlConverter.ConvertFromXml(exportedMiscellaneousFiles[0].Xml, typeof(AssetCollection));

                    AssetCollection miscellaneousFiles = new AssetCollection();
                    // Both readers are created once per block and reused for every file.
                    AssetReader assetReader = new AssetReader();
                    CategoryReader categoryReader = new CategoryReader();
                    SpaPackageItemImportError<AssetIdentity> item;
                    foreach (Asset asset in allMiscellaneousFiles)
                    {
                        if (spaPackageImport.CanImportItem(asset.Identity.Id, SpaPackageArtifactType.DotNetReferences, spaPackageImportExportData, childPackages, importOptions))
                        {
                            // A fresh entry is made per file, but it is added to Assets only when
                            // a UserException is caught. Files that are saved get no entry.
                            item = new SpaPackageItemImportError<AssetIdentity>();
                            try
                            {
                                item.Identity = asset.Identity;
                                // An asset that already exists is reported and not saved, whatever
                                // OverwriteNonVersionedItems is.
                                if (assetReader.DoesAssetExists(asset.Identity))
                                {
                                    // Thrown inside the try and caught below, so an existing asset
                                    // becomes an entry instead of ending the import.
                                    throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.AssetAlreadyExist, null, asset.Identity.Name);
                                }

                                string categoryId = asset.Category.Id;
                                if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                {
                                    CategoryIdentity category = new CategoryIdentity();
                                    category.Id = categoryId;
                                    if (!categoryReader.CheckCategoryIdExists(category))
                                    {
                                        throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                    }

                                    // A file whose category is among this run's category results
                                    // is neither saved nor reported.
                                    miscellaneousFiles.Add(asset);
                                }
                            }
                            catch (UserException ex)
                            {
                                // Three outcomes, each with one entry: an existing asset names the
                                // file, a missing category gives FailedReadingCategory, and any
                                // other UserException keeps its own message.
                                if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.AssetAlreadyExist)
                                {
                                    item.Error = new ImportErrorsInfo();
                                    item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.AssetAlreadyExist), item.Identity.Name));
                                    spaPackageImportResult.Assets.Add(item);
                                }
                                else if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                {
                                    item.Error = new ImportErrorsInfo();
                                    item.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                    spaPackageImportResult.Assets.Add(item);
                                }
                                else
                                {
                                    item.Error = new ImportErrorsInfo();
                                    item.Error.Errors.Add(ex.Message);
                                    spaPackageImportResult.Assets.Add(item);
                                }
                            }
                        }
                    }

                    // Saved only when at least one file passed the checks.
                    if (miscellaneousFiles.Count > 0)
                    {
                        importExportHelper.SaveAsserts(miscellaneousFiles, importOptions.OverwriteNonVersionedItems, ref rollbackLog);
                    }
                }

                // Events, targets and alerts are the steps here that take the session id.
                spaPackageImport.InternalImportEvents(sessionId, exportedEvents, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                spaPackageImport.InternalImportTargets(sessionId, exportedTargets, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                spaPackageImport.InternalImportAlerts(sessionId, exportedAlerts, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // Themes receive importedVersion, like skins and work types.
                spaPackageImport.InternalImportThemes(exportedThemes, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, importedVersion);

                // Built from the main and child forms regardless of the form selection. Only the
                // navigation import receives this list.
                FormIdentityCollection allFormIdentities = new FormIdentityCollection();
                ImportExportPackageSummaryCollection<FormIdentity> formPackageSummary = new ImportExportPackageSummaryCollection<FormIdentity>();
                formPackageSummary.AddRange(spaPackageImportExportData.Forms);
                foreach (var childPackage in childPackages)
                {
                    formPackageSummary.AddRange(childPackage.Forms);
                }

                // Only the identities are kept, without the rest of each summary.
                allFormIdentities.AddRange(formPackageSummary.Select(x => x.Identity));

                spaPackageImport.InternalImportNavigations(resource, exportedNavigations, importOptions, spaPackageImportResult, spaPackageImportExportData, allFormIdentities, childPackages);

                spaPackageImport.InternalImportGlobalVariables(exportedGlobalVariables, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                spaPackageImport.InternalImportSites(exportedSite, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                //Extract Assets Xml from package
                AssetCollection importedImageAssets = new AssetCollection();
                // The helper is used once, to look for the image info file.
                PackageHelper packageHelper = new PackageHelper();
                // When the package has exactly one Images/ImagesInfo.xml, its images are imported
                // by ImportImagesFromPackageStream. Otherwise its Images artifact is merged into
                // exportedAssets and handled with the other assets below.
                var streamfileCollection = packageHelper.ExtractFileToStringCollection(streamData, "Images/ImagesInfo.xml");
                // Example: with no image info file, or with two, the count is not 1, so the Images
                // folder is merged into exportedAssets instead.
                if (streamfileCollection.Count == 1)
                {
                    // Holds one option per asset chosen for the image import.
                    SpaPackageItemImportOptionsCollection<AssetIdentity> assetFilesToBeImported = new SpaPackageItemImportOptionsCollection<AssetIdentity>();

                    // With no asset selection, the list stays empty and is still passed on.
                    if (importOptions.Assets != null)
                    {
                        // excludedAssets are the main package's assets the caller did not select.
                        // Child assets are added unless their id is excluded or already listed.
                        // Example: the main package has A and B with only A selected, and a child
                        // has B and C. B is excluded, so the list ends as A, C.
                        var excludedAssets = spaPackageImportExportData.Assets.Where(x => !importOptions.Assets.Exists(y => y.Identity.Id == x.Identity.Id));
                        var assets = new ImportExportPackageSummaryCollection<AssetIdentity>();
                        assets.AddRange(spaPackageImportExportData.Assets.Where(y => !excludedAssets.Any(z => y.Identity.Id == z.Identity.Id)));

                        foreach (var child in childPackages)
                        {
                            assets.AddRange(child.Assets.Where(y => !excludedAssets.Any(z => y.Identity.Id == z.Identity.Id) && !assets.Exists(x => x.Identity.Id == y.Identity.Id)));
                        }

                        foreach (var asset in assets)
                        {
                            assetFilesToBeImported.Add(new SpaPackageItemImportOptions<AssetIdentity>()
                            {
                                Identity = asset.Identity
                            });
                        }
                    }

                    // This call receives spaPackageImportResult.RollbackLog directly, not the
                    // rollbackLog local.
                    importExportHelper.ImportImagesFromPackageStream(streamData, assetFilesToBeImported, true, importOptions.OverwriteNonVersionedItems, spaPackageImportResult.RollbackLog);
                }
                else
                {
                    // The Images entries join those read from the Asset folder, so the asset loop
                    // below handles both.
                    exportedAssets.AddUniqueData(this.GetInformationFromPackageForSpaImport(streamData, "Images"));
                }

                // Skipped when there are no asset entries or the caller gave no asset selection,
                // even though the image path above may already have run.
                if (exportedAssets != null && exportedAssets.Count > 0 && importOptions.Assets != null)
                {
                    // Unlike the other artifacts, every entry is processed here, because the
                    // Images merge above can add more than one.
                    foreach (var exportedAssetInXml in exportedAssets)
                    {
                        // For each entry: deserialize, filter, save, then import local .NET
                        // assemblies from the stream with importOptions.Assets. The assembly
                        // import therefore runs once per entry.
                        AssetCollection allMiscellaneousFiles = (AssetCollection)XmlConverter.ConvertFromXml(exportedAssetInXml.Xml, typeof(AssetCollection));
                        AssetCollection importableAssets = new AssetCollection();
                        AssetReader assetReader = new AssetReader();
                        CategoryReader categoryReader = new CategoryReader();
                        SpaPackageItemImportError<AssetIdentity> spaPackageItemImportError;
                        foreach (Asset asset in allMiscellaneousFiles)
                        {
                            // Created before CanImportItem runs, but added to Assets only in the
                            // catch below.
                            spaPackageItemImportError = new SpaPackageItemImportError<AssetIdentity>();
                            try
                            {
                                // An asset rejected here is left out with no entry.
                                if (spaPackageImport.CanImportItem(asset.Identity.Id, SpaPackageArtifactType.DotNetReferences, spaPackageImportExportData, childPackages, importOptions))
                                {
                                    spaPackageItemImportError.Identity = asset.Identity;
                                    // Existence is tested first, so an existing image is reported
                                    // even when its category is missing.
                                    if (assetReader.DoesAssetExists(asset.Identity))
                                    {
                                        // Only images, capture formatters and export connectors
                                        // that already exist are rejected. An existing asset of
                                        // any other type goes on to the category check and may be
                                        // saved.
                                        switch (asset.Identity.AssetType)
                                        {
                                            case AssetType.Image:
                                                throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.AssetAlreadyExistsAsImage, null, asset.Identity.Name);
                                            case AssetType.CaptureFormatter:
                                                throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.AssetAlreadyExistsAsFormatter, null, asset.Identity.Name);
                                            case AssetType.ExportConnector:
                                                throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.AssetAlreadyExistsAsConnector, null, asset.Identity.Name);
                                        }
                                    }

                                    // Existing assets of other types reach this point too, and are
                                    // saved if their category passes.
                                    string categoryId = asset.Category.Id;
                                    if (spaPackageImportResult.Categories.FindIndex(x => x.Identity.Id == categoryId) == -1)
                                    {
                                        CategoryIdentity category = new CategoryIdentity();
                                        category.Id = categoryId;
                                        if (!categoryReader.CheckCategoryIdExists(category))
                                        {
                                            throw ExceptionHandler.CreateUserException((ErrorCode)ServerServiceErrorCode.CategoryDoesNotExist, null);
                                        }

                                        // As with miscellaneous files, an asset whose category was
                                        // imported this run is not added.
                                        importableAssets.Add(asset);
                                    }
                                }
                            }
                            catch (UserException ex)
                            {
                                // Each existing-asset code has its own message, naming the asset
                                // with the identity set before the throw.
                                if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.AssetAlreadyExistsAsImage)
                                {
                                    spaPackageItemImportError.Error = new ImportErrorsInfo();
                                    spaPackageItemImportError.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.AssetAlreadyExistsAsImage), spaPackageItemImportError.Identity.Name));
                                    spaPackageImportResult.Assets.Add(spaPackageItemImportError);
                                }
                                else if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.AssetAlreadyExistsAsFormatter)
                                {
                                    spaPackageItemImportError.Error = new ImportErrorsInfo();
                                    spaPackageItemImportError.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.AssetAlreadyExistsAsFormatter), spaPackageItemImportError.Identity.Name));
                                    spaPackageImportResult.Assets.Add(spaPackageItemImportError);
                                }
                                else if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.AssetAlreadyExistsAsConnector)
                                {
                                    spaPackageItemImportError.Error = new ImportErrorsInfo();
                                    spaPackageItemImportError.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.AssetAlreadyExistsAsConnector), spaPackageItemImportError.Identity.Name));
                                    spaPackageImportResult.Assets.Add(spaPackageItemImportError);
                                }
                                else if ((int)ex.ErrorCode == (int)ServerServiceErrorCode.CategoryDoesNotExist)
                                {
                                    spaPackageItemImportError.Error = new ImportErrorsInfo();
                                    spaPackageItemImportError.Error.Errors.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.FailedReadingCategory), new object[] { }));
                                    spaPackageImportResult.Assets.Add(spaPackageItemImportError);
                                }
                                else
                                {
                                    // Any other UserException keeps its own message text.
                                    spaPackageItemImportError.Error = new ImportErrorsInfo();
                                    spaPackageItemImportError.Error.Errors.Add(ex.Message);
                                    spaPackageImportResult.Assets.Add(spaPackageItemImportError);
                                }
                            }
                        }

                        // Called for each entry, even when no asset is left to save.
                        importExportHelper.SaveAsserts(importableAssets, importOptions.OverwriteNonVersionedItems, ref rollbackLog);

                        // Import the Local Dotnet Assemblies
                        importExportHelper.ImportDotNetReferencesFromStream(streamData, importOptions.OverwriteNonVersionedItems, importOptions.Assets, true);
                    }
                }

                // Set asset with image url !found
                foreach (Asset asset in importedImageAssets)
                {
                    var item = new SpaPackageItemImportError<AssetIdentity>();
                    item.Identity = asset.Identity;
                    item.Warning = new ImportWarningsInfo();
                    item.Warning.Warnings.Add(String.Format(CultureInfo.InvariantCulture, ErrorStrings.GetErrorString((ErrorCode)ServerServiceErrorCode.ImageNotPresentForAsset), asset.Identity.Name));
                    spaPackageImportResult.Assets.Add(item);
                }

                // The caller's localisation selection is replaced. Every localisation of the main
                // package and of all child packages is imported.
                importOptions.Localisations = spaPackageImportExportData.Localisations;

                // The assignment above shares the package data's list, so these AddRange calls
                // also grow spaPackageImportExportData.Localisations.
                foreach (SpaPackageItemImportOptionsCollection<LocalisationIdentity> childPackageLocalisations in childPackages.Select(x => x.Localisations))
                {
                    importOptions.Localisations.AddRange(childPackageLocalisations);
                }

                // The first pass imports forms without templates, and the main package uses the
                // caller's form selection.
                List<string> formIdentities = importOptions.Forms.Select(x => x.Identity.Id).ToList();
                // The form identities list is reassigned several times below. At this point it
                // holds only the caller's selection for the main package.
                bool importFormsWithTemplates = false;
                // An empty package id asks for the main package's form information.
                var mainPackageExportedFormInfo = serverService.GetFormInformationFromPackage(streamData, string.Empty, importFormsWithTemplates);
                // Overwrite follows OverwriteNonVersionedItems for every form pass below.
                importOptions.FormImportOptions.Overwrite = importOptions.OverwriteNonVersionedItems;

                // When the main package has no form info, its forms are skipped, but the child
                // loop still runs against its ExportedForms list.
                if (!string.IsNullOrEmpty(mainPackageExportedFormInfo.FormInfoXml))
                {
                    var formInfo = (FormInfo)XmlConverter.ConvertFromXml(mainPackageExportedFormInfo.FormInfoXml, typeof(FormInfo));
                    // A custom service group whose DesignTimeType matches a key in the conflict
                    // map takes the DesignTimeType of that key's value, and the info is then
                    // serialized back. Only the main package's form info is rewritten; child form
                    // info goes to InternalImportForms as read.
                    foreach (var customServiceGroup in formInfo.CustomServiceGroups)
                    {
                        foreach (var customServiceGroupConflictError in customServiceGroupConflictsError)
                        {
                            // Example: a conflict entry maps a group of type T1 to one of type T2,
                            // so any main-package group with DesignTimeType T1 is rewritten to T2.
                            if (customServiceGroup.DesignTimeType == customServiceGroupConflictError.Key.DesignTimeType)
                            {
                                customServiceGroup.DesignTimeType = customServiceGroupConflictError.Value.DesignTimeType;
                            }
                        }
                    }

                    // The rewritten info replaces the XML in the same object, so the import below
                    // sees the changed types.
                    mainPackageExportedFormInfo.FormInfoXml = XmlConverter.ConvertToXml(formInfo);

                    // The main package forms go through with the quick app flag, so this pass
                    // knows whether quick app content is being imported.
                    spaPackageImport.InternalImportForms(sessionId, resource, mainPackageExportedFormInfo, importOptions.FormImportOptions, spaPackageImportResult, formIdentities, spaPackageImportExportData, targetWorkQueueDefinitionIdentityCollection, importFormsWithTemplates, isQuickAppContentToBeImported, importOptions.IsDeploymentMode);
                }

                foreach (var childPackage in childPackages)
                {
                    // Each child's form info is fetched by that child's package id.
                    var childPackageExportedFormInfo = serverService.GetFormInformationFromPackage(streamData, childPackage.PackageSummary.SpaPackageIdentity.Id, importFormsWithTemplates);

                    if (!string.IsNullOrEmpty(childPackageExportedFormInfo.FormInfoXml))
                    {
                        // A child imports its own forms except those already in the accumulated
                        // ExportedForms, then adds its forms to that list, so each form id is
                        // imported once. Example: the main package has F1; a child with F1 and F2
                        // imports F2; a later child with F2 and F3 imports F3. Children are not
                        // filtered by the caller's form selection.
                        formIdentities = childPackage.Forms.Select(a => a.Identity.Id).Where(x => !mainPackageExportedFormInfo.ExportedForms.Any(y => y.FormIdentity.Id == x)).ToList();
                        spaPackageImport.InternalImportForms(sessionId, resource, childPackageExportedFormInfo, importOptions.FormImportOptions, spaPackageImportResult, formIdentities, spaPackageImportExportData, targetWorkQueueDefinitionIdentityCollection, importFormsWithTemplates, isQuickAppContentToBeImported, importOptions.IsDeploymentMode);
                        // This appends to the main package's list, which is what makes the filter
                        // above skip forms already imported by earlier packages.
                        mainPackageExportedFormInfo.ExportedForms.AddRange(childPackageExportedFormInfo.ExportedForms);
                    }
                }

                // The second pass imports form templates. Child templates are not checked against
                // the main package's templates, and the quick app flag is always false here.
                formIdentities = importOptions.FormTemplates.Select(x => x.Identity.Id).ToList();
                // The second pass switches the flag, so the same reader now returns template form
                // info.
                importFormsWithTemplates = true;
                // Template info for the main package, again asked for by the empty id.
                var exportedFormInfo = serverService.GetFormInformationFromPackage(streamData, string.Empty, importFormsWithTemplates);

                if (!string.IsNullOrEmpty(exportedFormInfo.FormInfoXml))
                {
                    spaPackageImport.InternalImportForms(sessionId, resource, exportedFormInfo, importOptions.FormImportOptions, spaPackageImportResult, formIdentities, spaPackageImportExportData, targetWorkQueueDefinitionIdentityCollection, importFormsWithTemplates, false, importOptions.IsDeploymentMode);
                }

                foreach (var childPackage in childPackages)
                {
                    exportedFormInfo = serverService.GetFormInformationFromPackage(streamData, childPackage.PackageSummary.SpaPackageIdentity.Id, importFormsWithTemplates);

                    if (!string.IsNullOrEmpty(exportedFormInfo.FormInfoXml))
                    {
                        // Every template listed by the child is passed, whatever the caller
                        // selected.
                        formIdentities = childPackage.FormTemplates.Select(a => a.Identity.Id).ToList();
                        spaPackageImport.InternalImportForms(sessionId, resource, exportedFormInfo, importOptions.FormImportOptions, spaPackageImportResult, formIdentities, spaPackageImportExportData, targetWorkQueueDefinitionIdentityCollection, importFormsWithTemplates, false, importOptions.IsDeploymentMode);
                    }
                }

                // This step reads importOptions, whose Localisations now holds every localisation
                // of the main and child packages.
                spaPackageImport.InternalImportLocalisationFiles(resource, exportedPackageInfo, importOptions, spaPackageImportResult, spaPackageImportExportData);

                // Note types, hot keys, page renditions, text codes, reporting tags, node colors
                // and chunk settings take only OverwriteNonVersionedItems, with no item selection.
                spaPackageImport.InternalImportNoteTypes(sessionId, exportedNoteType, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                spaPackageImport.InternalImportHotKeys(resource, exportedHotKeys, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                spaPackageImport.InternalImportPageRenditions(sessionId, exportedPackageInfo.ExportedPageRenditionCollection, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                spaPackageImport.InternalImportTextCodes(sessionId, exportedPackageInfo.ExportedTextCodeCollection, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                spaPackageImport.InternalImportReportingTags(exportedPackageInfo.ExportedReportingTagCollection, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                spaPackageImport.InternalImportNodeColors(resource, exportedNodeColors, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                spaPackageImport.InternalImportDocumentTypeChunkSettings(resource, exportedDocTypeChunking, spaPackageImportResult, importOptions.OverwriteNonVersionedItems);

                // Work types run after forms and receive importedVersion.
                spaPackageImport.InternalImportWorkTypes(exportedWorkType, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, importedVersion);

                // Called on this service rather than on spaPackageImport.
                InternalImportDeviceProfiles(sessionId, exportedDevices, importOptions, spaPackageImportResult, spaPackageImportExportData);
                // Only when the quick app folder had entries.
                if (isQuickAppContentToBeImported)
                {
                    // The quick app import also receives the process import options and the quick
                    // app type from the package data.
                    spaPackageImport.InternalImportQuickApp(sessionId, exportedQuickApp, resource, spaPackageImportExportData.QuickAppType, spaPackageImportResult, importedVersion, importOptions.ProcessImportOptions);
                }

                //Save package to server package store if package import type is full import
                if (importOptions.SpaPackageImportType != SpaPackageImportType.ImportData)
                {
                    // Only the ImportData type skips storing the package. A full import and any
                    // other type store it here unless capture solution or quick app content was
                    // imported.
                    if (!isCaptureSolutionContentToBeImported && !isQuickAppContentToBeImported)
                    {
                        // Stays null when no deployment configuration applies, and
                        // SaveImportedPackage receives it as null.
                        PackageDeploymentCollection packageDeploymentCollection = null;
                        // Deployment settings from the package are used only when the package
                        // holds deployment files and either no deployment is selected or the
                        // selected one has an empty identity.
                        if (importOptions.SelectedDeployment == null && exportedDeployments.Count > 0 || (importOptions.SelectedDeployment != null && importOptions.SelectedDeployment.Identity.IsEmptyDeploymentIdentity && exportedDeployments.Count > 0))
                        {
                            // Contains on "DeploymentConfiguration.xml" does not match child
                            // files, which are named "DeploymentConfiguration_" plus the child id
                            // plus ".xml".
                            var deploymentConfigFile = exportedDeployments.FirstOrDefault(x => x.FileName.Contains("DeploymentConfiguration.xml"));
                            // A package with deployment files but none named for the main package
                            // leaves the collection null.
                            if (deploymentConfigFile != null)
                            {
                                packageDeploymentCollection = (PackageDeploymentCollection)XmlConverter.ConvertFromXml(deploymentConfigFile.Xml, typeof(PackageDeploymentCollection));
                            }
                        }

                        // The main package is stored first, then each child, all with the same
                        // result object.
                        SaveImportedPackage(sessionId, resource, spaPackageImportExportData, spaPackageImportResult, packageDeploymentCollection);

                        foreach (var childPackage in childPackages)
                        {
                            // Reset for each child, so a child without its own file never inherits
                            // the previous one's settings.
                            packageDeploymentCollection = null;
                            // Example: a child with id P matches a file whose name contains
                            // "DeploymentConfiguration_P.xml".
                            var deploymentConfigFile = exportedDeployments.FirstOrDefault(x => x.FileName.Contains("DeploymentConfiguration_" + childPackage.PackageSummary.SpaPackageIdentity.Id + ".xml"));
                            if (deploymentConfigFile != null)
                            {
                                packageDeploymentCollection = (PackageDeploymentCollection)XmlConverter.ConvertFromXml(deploymentConfigFile.Xml, typeof(PackageDeploymentCollection));
                            }

                            // Each child is stored even when its version was flagged with
                            // FailToImportSPAPackageVersion above.
                            SaveImportedPackage(sessionId, resource, childPackage, spaPackageImportResult, packageDeploymentCollection);

                            // With rollback on, each stored child package is added to the rollback
                            // log's new items, once per id.
                            if (GlobalSettings.ServerSettings.ServerEntity.AllowSolutionRollback && spaPackageImportResult.RollbackLog != null)
                            {
                                // Called for every child, before the child is added.
                                spaPackageImportResult.RollbackLog.InitializeNewItems();
                                spaPackageImportResult.RollbackLog.NewItems.AddUniqueChildPackages(childPackage.PackageSummary.SpaPackageIdentity);
                            }
                        }
                    }
                }

                // Skipped when the tag folder gave no associations.
                if (itemTagsToApply != null && itemTagsToApply.Count > 0)
                {
                    // Connections, sources, OAuth servers and AI providers are imported after this
                    // point, so ExcludeTagAssociationsForFailedArtifacts does not see their
                    // results.
                    this.ExcludeTagAssociationsForFailedArtifacts(spaPackageImportResult, itemTagsToApply);

                    // One writer applies every association that survived the exclusion, one item
                    // at a time.
                    TagWriter tagWriter = new TagWriter();
                    foreach (TaggedItem taggedItem in itemTagsToApply)
                    {
                        tagWriter.TagItem(taggedItem);
                    }
                }

                // Connections receive importedVersion and run after the tags are written.
                spaPackageImport.InternalImportConnections(resource, exportedConnections, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, importedVersion);

                // Import sources also receive importedVersion and the child packages.
                spaPackageImport.InternalImportSources(exportUnifiedWorkloadImportSources, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages, importedVersion);

                // OAuth servers are imported with the acting resource, after connections and
                // sources.
                spaPackageImport.InternalImportOAuthServers(resource, exportedOAuthServers, importOptions, spaPackageImportResult, spaPackageImportExportData, childPackages);

                // AI providers are imported from the main package data alone, and child packages
                // are not passed.
                spaPackageImport.InternalImportAIProviders(exportAIProviders, importOptions, spaPackageImportResult, spaPackageImportExportData);
            }

            // The same object is returned whether or not any step below the version checks ran.
            return spaPackageImportResult;
        }
        #endregion Internal Methods
    }
}
