/*
 * Builds an exported package into a stream. It runs one export step per kind of artifact, then
 * writes a package info XML entry that describes the result. ExportArtifacts checks its required
 * arguments and then walks a fixed sequence of steps. Each step is gated on whether the export
 * helper (or, for deployments, the package itself) holds items of that kind, and each passes the
 * stream, the shared import/export data and the helper to a single SpaPackageExport instance.
 * Several steps also set Include flags on the shared import/export data, which is later handed to
 * GenerateAndSavePackageInfoXml. Two helpers zero the Version of capture form identities on
 * extraction-group document types and folder types before those are exported, and
 * GetAllChildPackages recursively gathers a package and its nested packages.
 */
using System;
using System.Configuration;
using System.Data;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Transactions;
using System.IO;
using System.Diagnostics.CodeAnalysis;
using System.Security.Principal;
using System.Threading;
using System.Globalization;
using Agility.Common.Validation;
using DalsaTix.Common.ErrorHandling;
using DalsaTix.Common.CustomAttributes;
using DalsaTix.Core.Model;
using DalsaTix.Core.Model.Activities;
using DalsaTix.Core.Model.BusinessEvents;
using DalsaTix.Core.Model.BusinessRules;
using DalsaTix.Core.Model.Capture;
using DalsaTix.Core.Model.Capture.BarcodePatchcodeProfiles;
using DalsaTix.Core.Model.Capture.Formatting;
using DalsaTix.Core.Model.Capture.ManageConfigurableKeys;
using DalsaTix.Core.Model.Capture.PdfGeneration;
using DalsaTix.Core.Model.Capture.Scanning;
using DalsaTix.Core.Model.Capture.Separation;
using DalsaTix.Core.Model.Capture.Validation;
using DalsaTix.Core.Model.Capture.Variant;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Devices;
using DalsaTix.Core.Model.Entities;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Integration.GenerativeAI;
using DalsaTix.Core.Model.Integration.RagAI;
using DalsaTix.Core.Model.Interfaces.Services;
using DalsaTix.Core.Model.JobSchedulers;
using DalsaTix.Core.Model.Lookups;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.OAuthServer;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Processes;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.References.WebServices;
using DalsaTix.Core.Model.Resources;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkAllocation;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Assets;
using DalsaTix.Core.Model.Forms;
using DalsaTix.Core.Model.Categories;
using DalsaTix.Core.Model.Checklists;
using DalsaTix.Core.Model.CurrencyCodes;
using DalsaTix.Core.Model.Navigation;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Personas;
using DalsaTix.Core.Model.Queries;
using DalsaTix.Core.Model.References.DotNet;
using DalsaTix.Core.Model.RetentionPolicy;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;
using DalsaTix.Core.Model.Server;
using DalsaTix.Core.Model.Server.TextCodes;
using DalsaTix.Core.Model.SpaPackages;
using DalsaTix.Core.Model.Tags;
using DalsaTix.Core.Model.Variables;
using DalsaTix.Core.Model.WorkQueueDefinitions;

namespace DalsaTix.Core.Services
{
    using SpaPackage = DalsaTix.Core.Model.SpaPackages.SpaPackage;
    using Exception = System.Exception;
    using DalsaTix.Core.Model.SpaPackages;
    using DalsaTix.Core.SpaPackage;

    /// <summary>
    /// Implements IPackageService
    /// </summary>
    public partial class PackageService : DefaultServiceBehavior, IPackageService
    {
        #region Package_Export_Helper

        /// <summary>
        /// Adds parentPackage to childPackages and then, depth first, adds every package reachable
        /// through Data.Packages, loading each child through SpaPackageReader before recursing into
        /// it. The collection is passed by ref so that a null argument can be replaced by a new
        /// collection the caller then sees. A child whose Id is already collected is skipped.
        /// Example: A lists B and C, and B lists C. A is added, then B is loaded and added, then C
        /// is loaded and added while visiting B; back in A, C already exists and is skipped, giving
        /// A, B, C.
        /// </summary>
        private void GetAllChildPackages(SpaPackage parentPackage, ref SpaPackageCollection childPackages)
        {
            // Only the outermost call can see null here. Once the collection is created, every
            // recursive call receives this same instance through ref.
            if (childPackages == null)
            {
                childPackages = new SpaPackageCollection();
            }

            // The parent is added before its children are examined, so the Exists check below
            // already sees it, and a child that refers back to it is not loaded again. The parent
            // itself is added without any such check.
            childPackages.Add(parentPackage);

            SpaPackageReader spaPackageReader = new SpaPackageReader();

            // A package whose child list is null or empty ends the recursion here, having added
            // only itself.
            if (parentPackage.Data.Packages != null && parentPackage.Data.Packages.Count > 0)
            {
                foreach (SpaPackageIdentity childPackage in parentPackage.Data.Packages)
                {
                    // Duplicate detection compares only SpaPackageIdentity.Id, so this shared
                    // collection acts both as the result and as the visited set that stops
                    // repeated visits through shared children or cycles.
                    if (!childPackages.Exists(x => x.SpaPackageIdentity.Id == childPackage.Id))
                    {
                        // The reader receives a fresh identity that holds only the Id and Name
                        // taken from the listed child entry.
                        SpaPackageIdentity SpaPackageIdentity = new SpaPackageIdentity()
                        {
                            Id = childPackage.Id,
                            Name = childPackage.Name
                        };

                        // The loaded package, not the listed identity, is what gets recursed into
                        // and added, so the loaded package's own Data.Packages list drives the
                        // next level.
                        SpaPackage currentPackage = spaPackageReader.GetPackage(SpaPackageIdentity, false);                        

                        // Recursion depth follows how deeply packages are nested.
                        GetAllChildPackages(currentPackage, ref childPackages);
                    }
                }
            }           
        }
        #endregion Package_Export_Helper
        #region Export

        /// <summary>
        /// Writes each artifact kind selected in spaPackageExportHelper into streamData, one step
        /// per kind in a fixed order, then adds the package info XML and returns the stream. A step
        /// runs only when its collection has entries, so for an empty helper only the unconditional
        /// language step and the info file run. isChildPackage reaches only the deployment step and
        /// the info file name, deploymentIdentity reaches only the deployment step, and
        /// databaseVersion reaches only the info file. Any exception, including argument validation
        /// failures, leaves through ExceptionHandler.ProcessExceptionAsFault.
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1809:AvoidExcessiveLocals")]
        [SuppressMessage("Microsoft.Maintainability", "CA1505:AvoidUnmaintainableCode", Justification = "Required")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Ok")]
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Ok")]
        public Stream ExportArtifacts(Stream streamData, SpaPackage spaPackage, SpaPackageExportHelper spaPackageExportHelper, bool isChildPackage, string databaseVersion, PackageDeploymentIdentity deploymentIdentity, SpaPackageImportExportData spaPackageImportExportData)
        {
            try
            {
                // One SpaPackageExport instance serves every step of this call, and each step
                // receives the same import/export data and helper.
                SpaPackageExport packageExport = new SpaPackageExport();

                #region Validate Input

                // Only these three arguments are validated, and streamData is passed on to the
                // steps as given. A validation failure is raised inside the try, so it too reaches
                // the caller through the catch below.
                ArgumentValidator.ValidateForNotNull("spaPackageExportHelper", spaPackageExportHelper);
                ArgumentValidator.ValidateForNotNull("spaPackage", spaPackage);
                ArgumentValidator.ValidateForNotNull("spaPackageImportExportData",spaPackageImportExportData);
                #endregion Validate Input

                #region Export Action Flow
                #region Process Package

                // When a step's result is assigned back to streamData, as here, the step can hand
                // back the stream that all later steps write to. Steps whose result is not
                // assigned leave streamData pointing at the same object for the steps after them.
                if (spaPackageExportHelper.Processes.Count > 0)
                {
                    streamData = packageExport.ExportProcessPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Process Package

                #region Form Package

                // The form step runs after the process step, so it receives the stream returned by
                // the process step whenever that step ran.
                if (spaPackageExportHelper.Forms.Count > 0)
                {
                    streamData = packageExport.ExportFormPackage(streamData,spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Form Package

                #region Business Rule Package

                if (spaPackageExportHelper.BusinessRules.Count > 0)
                {
                    packageExport.ExportBusinessRulePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Business Rule Package

                #region Custom Service Package

                if (spaPackageExportHelper.CustomServices.Count > 0)
                {
                    packageExport.ExportCustomServicePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Custom Service Package

                #region Custom Service Package

                // Custom service groups are gated on their own collection, separate from the
                // custom services above, so either can be exported without the other.
                if (spaPackageExportHelper.CustomServiceGroups.Count > 0)
                {
                    packageExport.ExportCustomServiceGroupPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Custom Service Package

                #region Deployment Package
                // This gate reads spaPackage.Data.Deployments rather than the helper, so
                // deployments follow the package definition itself. This is the only step given
                // spaPackage, isChildPackage and deploymentIdentity. spaPackage.Data and its
                // Deployments must be non-null here, because a null would throw, and the catch
                // would turn that into a fault.
                if (spaPackage.Data.Deployments.Count > 0)
                {
                    streamData = packageExport.ExportDeployments(streamData, spaPackage, spaPackageImportExportData, spaPackageExportHelper, isChildPackage, deploymentIdentity);
                }
                #endregion Deployment Package

                #region Web Servce Package

                if (spaPackageExportHelper.WebServices.Count > 0)
                {
                    streamData = packageExport.ExportWebServices(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion WebServce Package

                #region Variable Package

                // Server variables, XML expression variables and global variables are exported by
                // three separate steps, each gated on its own helper collection.
                if (spaPackageExportHelper.ServerVariables.Count > 0)
                {
                    packageExport.ExportServerVariablesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion

                #region DeviceOverridableSettings Package

                if (spaPackageExportHelper.DeviceOverridableSettings.Count > 0)
                {
                    packageExport.ExportDeviceOverridableSettings(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Device Overridable Settings Package

                #region XmlExpressionVariable Package

                if (spaPackageExportHelper.ServerXmlExpressionVariables.Count > 0)
                {
                    packageExport.ExportServerXmlExpressionVariablesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion

                #region ThreadPool Package

                if (spaPackageExportHelper.ThreadPools.Count > 0)
                {
                    packageExport.ExportThreadPoolPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion ThreadPool Package

                #region Tag Package

                if (spaPackageExportHelper.TaggedItems.Count > 0)
                {
                    packageExport.ExportTagPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Tag Package

                #region GlobalVariables

                if (spaPackageExportHelper.GlobalVariables.Count > 0)
                {
                    packageExport.ExportGlobalVariablesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion
                
                #region Capture Package

                if (spaPackageExportHelper.CaptureProjectDataCollection.Count > 0)
                {
                    packageExport.ExportCaptureProjectSettingsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Capture Package

                #region Notification Package

                // Alerts, targets and events are three independent steps, each gated on its own
                // count, so any subset of them can appear in the stream.
                if (spaPackageExportHelper.Alerts.Count > 0)
                {
                    packageExport.ExportAlertPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                if (spaPackageExportHelper.Targets.Count > 0)
                {
                    packageExport.ExportTargetPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                if (spaPackageExportHelper.Events.Count > 0)
                {
                    packageExport.ExportEventPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Notification Package

                #region Work Allocation Rule

                if (spaPackageExportHelper.WorkAllocationRules.Count > 0)
                {
                    packageExport.ExportWorkAllocationRulePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Work Allocation Rule

                #region Capture Solution

                // Capture solution and quick app are single objects, not collections. Each step
                // runs only when its object exists and has a non-empty Id, so an object with an
                // empty Id is treated as absent.
                if (spaPackageExportHelper.CaptureSolution != null && !string.IsNullOrEmpty(spaPackageExportHelper.CaptureSolution.Id))
                {
                    packageExport.ExportCaptureSolutionPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Capture Solution

                #region Quick App

                if (spaPackageExportHelper.QuickApp != null && !string.IsNullOrEmpty(spaPackageExportHelper.QuickApp.Id))
                {
                    packageExport.ExportQuickAppPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Quick App

                #region Category Package

                if (spaPackageExportHelper.Categories.Count > 0)
                {
                    packageExport.ExportCategoriesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Category Package

                #region Currency Code Package

                if (spaPackageExportHelper.CurrencyCodes.Count > 0)
                {
                    packageExport.ExportCurrencyCodesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Currency Code Package

                #region Checklist Package
                // Checklist items and templates share one step. It runs when either collection has
                // entries, and it receives the whole helper rather than either list.
                if (spaPackageExportHelper.ChecklistItems.Count > 0 || spaPackageExportHelper.ChecklistTemplates.Count > 0)
                {
                    packageExport.ExportChecklistDataPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion

                #region Entity Definition Package

                if (spaPackageExportHelper.Entities.Count > 0)
                {
                    packageExport.ExportEntityDefinitionsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Entity Definition Package

                #region Classification Group Package

                // Classification groups, extraction groups and document type variants are separate
                // steps. Only the extraction group step is preceded by a form version reset.
                if (spaPackageExportHelper.ClassificationGroups.Count > 0)
                {
                    streamData = packageExport.ExportClassificationGroupsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Classification Group Package

                #region Extraction Group Package

                if (spaPackageExportHelper.ExtractionGroups.Count > 0)
                {
                    // Order matters here: the reset has to come before the export call for the
                    // zeroed form versions to be part of what the step reads from the helper.
                    ResetVersionForDocumentTypeForms(spaPackageExportHelper);
                    streamData = packageExport.ExportExtractionGroupsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Extraction Group Package

                #region DocumentType Variant Package

                if (spaPackageExportHelper.DocumentTypeVariantCollection.Count > 0)
                {
                    streamData = packageExport.ExportDocumentTypeVariantsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion DocumentType Variant Package

                #region Document Retention Policies

                // Retention policies are passed as the bare collection rather than the helper. The
                // ProcessExportOption flag is set only after the export call returns, so the info
                // file written at the end records it only when this step ran.
                if (spaPackageExportHelper.DocumentTypeRetentionPolicyCollection.Count > 0)
                {
                    streamData = packageExport.ExportDocumentTypeRetentionPolicies(streamData, spaPackageExportHelper.DocumentTypeRetentionPolicyCollection);
                    spaPackageImportExportData.ProcessExportOption.IncludeDocumentTypeRetentionPolicy =true;
                }
                #endregion Document Retention Policies

                #region Folder Type Package

                if (spaPackageExportHelper.FolderTypes.Count > 0)
                {
                    // This follows the same ordering as for extraction groups: folder type form
                    // versions are zeroed before the folder types are exported.
                    ResetVersionForFolderTypeForms(spaPackageExportHelper);
                    streamData = packageExport.ExportFolderTypesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Folder Type Package

                #region Control Layout Package

                if (spaPackageExportHelper.CaptureControlLayouts.Count > 0)
                {

                    streamData = packageExport.ExportCaptureControlLayoutPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }

                #endregion Control Layout Package

                #region DataModel Package

                if (spaPackageExportHelper.DataModels.Count > 0)
                {
                    streamData = packageExport.ExportDataModelsPackage(streamData, spaPackageImportExportData,spaPackageExportHelper);
                }

                #endregion DataModel Package

                #region ScanVrsProfile Package

                // The capture profile steps that follow (scan, separation, barcode/patchcode, PDF
                // generation and document conversion) are independent. Each is gated on its own
                // helper collection, and each assigns its result back to streamData.
                if (spaPackageExportHelper.ScanVrsProfiles.Count > 0)
                {
                    streamData = packageExport.ExportScanVrsProfilesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion ScanVrsProfile Package

                #region SeparationProfile Package

                if (spaPackageExportHelper.SeparationProfiles.Count > 0)
                {
                    streamData = packageExport.ExportSeparationProfilesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion SeparationProfile Package

                #region BarcodePatchcode Package

                if (spaPackageExportHelper.BarcodePatchcodeProfiles.Count > 0)
                {
                    streamData = packageExport.ExportBarcodePatchcodeProfilesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion BarcodePatchcode Package

                #region PdfGenerationProfile Package

                if (spaPackageExportHelper.PdfGenerationProfiles.Count > 0)
                {
                    streamData = packageExport.ExportPdfGenerationProfilesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion PdfGenerationProfile Package

                #region DocConversionProfile Package

                if (spaPackageExportHelper.DocConversionProfiles.Count > 0)
                {
                    streamData = packageExport.ExportDocumentConversionProfilesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion DocConversionProfile Package

                #region Lookup Package

                if (spaPackageExportHelper.Lookups.Count > 0)
                {
                    streamData = packageExport.ExportLookupsPackage(streamData, spaPackageImportExportData,spaPackageExportHelper);
                }
                #endregion Lookup Package

                #region Site Package

                if (spaPackageExportHelper.Sites.Count > 0)
                {
                    streamData = packageExport.ExportSitePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Site Package

                #region Theme Package

                if (spaPackageExportHelper.Themes.Count > 0)
                {
                    streamData = packageExport.ExportThemePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Theme Package

                #region Navigation Package

                if (spaPackageExportHelper.Navigations.Count > 0)
                {
                    streamData = packageExport.ExportNavigationPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Navigation Package

                #region WorkType Package

                if (spaPackageExportHelper.WorkTypes.Count > 0)
                {
                    streamData = packageExport.ExportWorkTypePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion WorkType Package

                #region FieldFormatter Package

                if (spaPackageExportHelper.Formatters.Count > 0)
                {
                    streamData = packageExport.ExportFieldFormattersPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion FieldFormatter Package

                #region FieldValidator Package

                if (spaPackageExportHelper.FieldValidators.Count > 0)
                {
                    streamData = packageExport.ExportFieldValidatorsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion FieldValidator Package

                #region Resource & WorkerGroupResource Package

                // Worker group resources and worker resources are exported together by one step
                // whenever either list is non-empty.
                if (spaPackageExportHelper.WorkerGroupResources.Count > 0 || spaPackageExportHelper.WorkerResources.Count > 0)
                {
                    streamData = packageExport.ExportResourcesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Resource & WorkerGroupResource Package

                #region JobSchedule Package

                if (spaPackageExportHelper.JobSchedules.Count > 0)
                {
                    streamData = packageExport.ExportJobSchedulePackage(streamData, spaPackageImportExportData,spaPackageExportHelper);
                }
                #endregion JobSchedule Package

                #region RegularExpression Package

                if (spaPackageExportHelper.RegularExpressions.Count > 0)
                {
                    streamData = packageExport.ExportRegularExpressionPackage(streamData, spaPackageImportExportData,spaPackageExportHelper);
                }
                #endregion RegularExpression Package

                #region Language Package

                // This language step is gated on the helper's Languages list and passes that list
                // directly. A second, unconditional language export using a different overload
                // runs after the images step.
                if (spaPackageExportHelper.Languages.Count > 0)
                {
                    streamData = packageExport.ExportLanguages(spaPackageExportHelper.Languages, streamData, spaPackageImportExportData);
                }
                #endregion Language Package

                #region Persona Package

                if (spaPackageExportHelper.Personas.Count > 0)
                {
                    streamData = packageExport.ExportPersonaPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Persona Package

                #region Skin Package

                if (spaPackageExportHelper.Skins.Count > 0)
                {
                    streamData = packageExport.ExportSkinPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Skin Package

                #region Document Templates Package

                if (spaPackageExportHelper.DocumentTemplates.Count > 0)
                {
                    streamData = packageExport.ExportDocumentTemplatesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Document Templates  Package

                #region Dot Net References Package

                if (spaPackageExportHelper.DotNetReferences.Count > 0)
                {
                    streamData = packageExport.ExportDotNetReferencesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Dot Net References Package

                #region Asset Package

                if (spaPackageExportHelper.Assets.Count > 0)
                {
                    streamData = packageExport.ExportAssetPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Asset Package

                #region MiscellaneousFile Package

                if (spaPackageExportHelper.MiscellaneousFiles.Count > 0)
                {
                    streamData = packageExport.ExportMiscellaneousFilesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion MiscellaneousFile Package

                #region Query Package

                if (spaPackageExportHelper.Queries.Count > 0)
                {
                    streamData = packageExport.ExportQueryPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Query Package

                #region FormTemplate

                if (spaPackageExportHelper.FormTemplates.Count > 0)
                {
                    streamData = packageExport.ExportFormTemplates(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion FormTemplate

                #region Image & ImagePath Package

                // Images and image paths share one step, which runs when either collection is
                // non-empty.
                if (spaPackageExportHelper.Images.Count > 0 || spaPackageExportHelper.ImagePathCollection.Count > 0)
                {
                    streamData = packageExport.ExportImagesPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Image & ImagePath Package

                #region Language
                // This call has no gate and runs on every export, even when no other step wrote
                // anything. It uses the overload that takes the whole helper rather than a
                // language list.
                streamData = packageExport.ExportLanguages(streamData, spaPackageImportExportData,spaPackageExportHelper);
                #endregion

                #region Child Package Export

                // Child packages are exported after every artifact step of this package has run,
                // gated on the helper's Packages list.
                if (spaPackageExportHelper.Packages.Count > 0)
                {
                    streamData = packageExport.ExportChildPackages(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Child Package Export

                #region NoteType Export

                // This step and the ones that follow through text codes receive only the stream
                // plus the helper or a single collection. The matching Include flag on the shared
                // import/export data is set here, after the step returns.
                if (spaPackageExportHelper.NoteTypes.Count > 0)
                {
                    streamData = packageExport.ExportNoteTypesPackage(streamData, spaPackageExportHelper);
                    spaPackageImportExportData.SystemExportOptions.IncludeNoteTypes = true;
                }
                #endregion NoteType Export
                #region HotKeys Export

                if (spaPackageExportHelper.HotKeyMappings.Count > 0)
                {
                    streamData = packageExport.ExportHotKeysPackage(streamData, spaPackageExportHelper);
                    spaPackageImportExportData.SystemExportOptions.IncludeHotKeys = true;
                }
                #endregion

                #region PageRendition Export

                // Page renditions, reporting tags, node colors and text codes each pass just their
                // collection to the step. Each then sets its own SystemExportOptions flag.
                if (spaPackageExportHelper.PageRenditions.Count > 0)
                {
                    streamData = packageExport.ExportPageRenditionsPackage(streamData, spaPackageExportHelper.PageRenditions);
                    spaPackageImportExportData.SystemExportOptions.IncludePageRenditions = true;
                }

                #endregion PageRendition Export

                #region ReportingTags Export

                if (spaPackageExportHelper.ReportingTags.Count > 0)
                {
                    streamData = packageExport.ExportReportingTagCollectionPackage(streamData, spaPackageExportHelper.ReportingTags);
                    spaPackageImportExportData.SystemExportOptions.IncludeReportingTags = true;
                }
                #endregion ReportingTags Export

                #region NodeColors Export

                if (spaPackageExportHelper.NodeColors.Count > 0)
                {
                    streamData = packageExport.ExportNodeColors(streamData, spaPackageExportHelper.NodeColors);
                    spaPackageImportExportData.SystemExportOptions.IncludeNodeColors = true;
                }
                #endregion NodeColors Export

                #region ErrorCodes Export

                // The TextCodes collection sets the IncludeErrorCodes flag. The collection name
                // and the flag name differ, so a search for one will not find the other.
                if (spaPackageExportHelper.TextCodes.Count > 0)
                {
                    streamData = packageExport.ExportTextCodesPackage(streamData, spaPackageExportHelper.TextCodes);
                    spaPackageImportExportData.SystemExportOptions.IncludeErrorCodes = true;
                }
                #endregion ErrorCodes Export

                #region ExportConnectorMappings Export

                // The gate reads ExportConnectorDeploymentProperties, and the flag set afterwards
                // is on ProcessExportOption, not on SystemExportOptions like the steps above.
                if (spaPackageExportHelper.ExportConnectorDeploymentProperties.Count > 0)
                {
                    streamData = packageExport.ExportConnectorMappings(streamData, spaPackageImportExportData, spaPackageExportHelper);
                    spaPackageImportExportData.ProcessExportOption.IncludeExportConnectorMappings = true;
                }
                #endregion ExportConnectorMappings Export

                #region Import Connection Export

                // Import connections and import sources are separate steps, each with its own
                // gate, and neither sets an Include flag here.
                if (spaPackageExportHelper.ImportConnections.Count > 0)
                {
                    streamData = packageExport.ExportImportConnectionsPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Import Connection Export

                #region Import Source Export

                if (spaPackageExportHelper.ImportSources.Count > 0)
                {
                    streamData = packageExport.ExportImportSourcePackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion Import Source Export

                #region OAuthServercs Export
                if (spaPackageExportHelper.OAuthServers.Count > 0)
                {
                    streamData = packageExport.ExportOAuthServersPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion OAuthServer Export

                #region AI Providers Export
                // AI providers receive the full helper and set no flag here. The chunking
                // configurations below receive only their collection and set
                // ProcessExportOption.IncludeDocumentTypeChunking.
                if (spaPackageExportHelper.AIProviders.Count > 0)
                {
                    streamData = packageExport.ExportAIProvidersPackage(streamData, spaPackageImportExportData, spaPackageExportHelper);
                }
                #endregion
                #region Document Type Chunk Configuration Export
                if (spaPackageExportHelper.DocumentTypesChunkingConfigurations.Count > 0)
                {
                    streamData = packageExport.ExportDocumentTypesChunkingConfigurations(streamData, spaPackageExportHelper.DocumentTypesChunkingConfigurations);
                    spaPackageImportExportData.ProcessExportOption.IncludeDocumentTypeChunking = true;
                }
                #endregion

                // The info file name and its folder depend on isChildPackage. Example: a child
                // package with Id P7 writes PackageInfo_P7.xml with path Packages, while a
                // top-level package writes PackageInfo.xml with an empty path. Child info files
                // are thus kept apart from the root one and from each other by Id.
                string xmlDataFileName = string.Empty;
                string pathName = string.Empty;

                if (isChildPackage)
                {
                    // InvariantCulture keeps the formatted file name independent of the server's
                    // culture settings.
                    xmlDataFileName = string.Format(CultureInfo.InvariantCulture, "PackageInfo_{0}.xml", spaPackage.SpaPackageIdentity.Id);
                    pathName = "Packages";
                }
                else
                {
                    xmlDataFileName = "PackageInfo.xml";
                }
  
                spaPackageImportExportData.Version = new ProductVersionInfo(7, 3, 1, 0);
                // This runs last so that the info file receives the import/export data after every
                // Include flag above has been set. databaseVersion is used only here.
                GenerateAndSavePackageInfoXml(streamData, spaPackage, spaPackageImportExportData, xmlDataFileName, pathName,databaseVersion);

                // The returned stream is the last one assigned by a step, which may be a different
                // object from the stream passed in.
                return streamData;
                #endregion Export Action Flow
            }
            catch (Exception ex)
            {
                // Every exception raised in the try is converted by
                // ExceptionHandler.ProcessExceptionAsFault, and the result is thrown, so callers
                // see that result instead of the original exception.
                throw ExceptionHandler.ProcessExceptionAsFault(ex, true);
            }
        }

        /// <summary>
        /// Sets Version to 0 on each non-null capture form identity of each document type in every
        /// extraction group. A document type with no Forms, or with a null capture collection, is
        /// skipped. GetCaptureFormsCollection is called once for the null check and again for the
        /// loop.
        /// </summary>
        private void ResetVersionForDocumentTypeForms(SpaPackageExportHelper spaPackageExportHelper)
        {
            foreach (DocumentGroup retrieveDocumentGroup in spaPackageExportHelper.ExtractionGroups)
            {
                foreach (DocumentType documentType in retrieveDocumentGroup.DocumentTypes)
                {
                    if (documentType.Forms != null && documentType.Forms.GetCaptureFormsCollection() != null)
                    {
                        foreach (FormIdentity formIdentity in documentType.Forms.GetCaptureFormsCollection())
                        {
                            // Null entries in the capture collection are passed over rather than
                            // failing the export.
                            if (formIdentity != null)
                                formIdentity.Version = 0;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This is the folder type counterpart of ResetVersionForDocumentTypeForms. It zeroes
        /// Version on each non-null capture form identity of each folder type and skips folder
        /// types without Forms or without a capture collection.
        /// </summary>
        private void ResetVersionForFolderTypeForms(SpaPackageExportHelper spaPackageExportHelper)
        {
            foreach (FolderType retrievedFolderType in spaPackageExportHelper.FolderTypes)
            {
                if (retrievedFolderType.Forms != null && retrievedFolderType.Forms.GetCaptureFormsCollection() != null)
                {
                    foreach (FormIdentity formIdentity in retrievedFolderType.Forms.GetCaptureFormsCollection())
                    {
                        if (formIdentity != null)
                            formIdentity.Version = 0;
                    }
                }
            }
        }
        #endregion Export
    }
}
